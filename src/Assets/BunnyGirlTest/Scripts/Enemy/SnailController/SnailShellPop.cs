/*
 * One-shot behaviour that knocks the shell off: it hides the shell, spawns a pooled shell pickup
 * at the hook, pushes it with ShellPopForce, marks the snail popped and finishes at once. DoReset
 * puts the shell back and clears the flag.
 */
using UnityEngine;

public class SnailShellPop : SnailBehaviour, IResettable
{
    public Transform ShellHook;
    public GameObject OriginalShell;
    public GameObject ShellPickupPrefab;
    public Vector3 ShellPopForce;

    public bool ShellPopped { get; private set; }

    public override void EnterState()
    {
        base.EnterState();
        //Spawn shell pickup and hide existing shell
        if(!OriginalShell.activeSelf)
        {
            // If the shell is already hidden, nothing spawns and Finish isn't called.
            return;
        }
            
        OriginalShell.SetActive(false);
        ShellHook.parent.gameObject.SetActive(false);

        var pickup = GameObjectPooler.instance.GetPooledGameObject(ShellPickupPrefab, null);
        pickup.transform.position = ShellHook.position;
        // Left-facing pickups get a 180° yaw; otherwise they get none.
        if(Snail.CurrentDirection == Level2DDirection.Left)
        {
            pickup.transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            pickup.transform.rotation = Quaternion.identity;
        }

        Rigidbody pickupBody = pickup.GetComponent<Rigidbody>();
        // Pooled bodies can carry velocity from earlier use, so both velocities are cleared before
        // the push.
        pickupBody.velocity = Vector3.zero;
        pickupBody.angularVelocity = Vector3.zero;
        pickupBody.AddForce(ShellPopForce);

        ShellPopped = true;

        Snail.Attackable.Type = EAttackables.Enemy;
        // With ShellPopped now true, this turns the shell collider off and the shell-less one on.
        if (Snail.WithShellCollider.enabled)
        {
            Snail.SetBodyColliderEnabled(true);
        }

        Finish();
    }

    public void DoReset()
    {
        OriginalShell.SetActive(true);
        ShellHook.parent.gameObject.SetActive(true);
        ShellPopped = false;
    }
}
