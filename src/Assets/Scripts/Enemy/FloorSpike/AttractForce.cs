/*
 * Pulls the first player toward this object with a constant force each physics step. SetForce
 * turns it on, and it switches itself off once the force is zero.
 */
using UnityEngine;

public class AttractForce : MonoBehaviour
{
    private float mAttractionForce;
    private PlayerLogic mPlayerLogic;

    public void SetForce(float attractionForce)
    {
        // Enabling first lets OnEnable zero the old force before the new value is stored; in the
        // other order, a disabled component would wipe the new force.
        enabled = true;
        mAttractionForce = attractionForce;
    }

    void Start()
    {
        this.mPlayerLogic = PlayerManager.instance.GetPlayer(0);
        enabled = false;
    }

    void FixedUpdate()
    {
        if( Mathf.Approximately( 0, mAttractionForce ) )
        {
            enabled = false;
            return;
        }

        Vector3 dir = this.transform.position - this.mPlayerLogic.transform.position;
        this.mPlayerLogic.MyPlayerAsk.ApplyForceToPlayer(dir.normalized * mAttractionForce);
    }

    void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mAttractionForce = 0;
    }
}
