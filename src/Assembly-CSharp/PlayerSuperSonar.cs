/*
 * Shows a sonar effect at the main player and runs an attack whose box collider covers the camera
 * viewport. Start and DoReset both deactivate it; Activate moves it to the player, shows the
 * effect, then sizes and starts the attack. Deactivate hides both and stops the attack.
 */
using UnityEngine;

public class PlayerSuperSonar : MonoBehaviour, IResettable
{
    public GameObject       SuperSonarFX;
    public Attack           SuperSonarAttack;
    public float            ViewportPercentAdd;

    private BoxCollider     mAttackCollider;
    private static readonly float sAttackDepth = 5.0f;

    void    Awake()
    {
        mAttackCollider = SuperSonarAttack.GetComponentWithAssert<BoxCollider>();
        // The main player must already be registered when Awake runs, because the attack owner is
        // read from it here.
        SuperSonarAttack.AttackOwner = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer((int)PlayerType.MainPlayer).MyPlayerAttacker;
    }

    void    Start()
    {
        DoReset();
    }

// BEGIN IResettable

    public void    DoReset()
    {
        Deactivate();
    }

// END IResettable

    public void     Activate()
    {
        transform.position = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer((int)PlayerType.MainPlayer).transform.position;

        SuperSonarFX.gameObject.SetActive(true);

        ResizeAttackAndStart();
    }

    public void     Deactivate()
    {
        SuperSonarFX.gameObject.SetActive(false);

        SuperSonarAttack.gameObject.SetActive(false);
        SuperSonarAttack.StopAttack();
    }

    public void     ResizeAttackAndStart()
    {
        // The collider takes the size of the widened viewport bounds at depth sAttackDepth, and
        // the attack object moves to their centre.
        Bounds attackBounds = ViewportUtils.GetWorldViewportBounds(ViewportPercentAdd, sAttackDepth);
        SuperSonarAttack.transform.position = attackBounds.center;
        mAttackCollider.size = attackBounds.size;
        SuperSonarAttack.gameObject.SetActive(true);
        SuperSonarAttack.StartAttack();
    }

}
