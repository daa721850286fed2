/*
 * Stores the transform of a player that enters its trigger and reports PlayerDetected while that
 * player is within DetectionRange. OnEnable clears the player, squares the range so distance
 * checks can skip the square root, and sizes both particle effects to twice the range. On death
 * the body switches from kinematic to gravity-driven.
 */
using UnityEngine;

public class IneptipusController : EnemyController, ICustomizableComponent
{
    [System.Serializable]
    public struct CustomParams
    {
        [Range(0, 10)]
        public float DetectionRange;
    }

    public ParticleSystem RadiusFX;
    public ParticleSystem RingFX;

    public IneptipusController.CustomParams Params;

    private Transform mPlayerT;
    private float mSqrDistance;

    public float DetectionRange
    {
        get { return Params.DetectionRange; }
    }

    public bool PlayerDetected
    {
        get
        {
            // mPlayerT is cleared only in OnEnable, so after the first entry detection depends on
            // distance alone. With range 3, mSqrDistance is 9, and a player 2.5 away (6.25) is
            // detected.
            return mPlayerT != null && mPlayerT.position.SquareDistance(transform.position) < mSqrDistance;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mPlayerT = null;
        mSqrDistance = Params.DetectionRange * Params.DetectionRange;

        if (RadiusFX != null)
        {
            var shape = RadiusFX.shape;
            // Both effects are sized to twice the range: range 3 gives 6.
            shape.radius = Params.DetectionRange * 2;
        }

        if (RingFX != null)
        {
            var main = RingFX.main;
            main.startSize = Params.DetectionRange * 2;
        }
    }

    public System.Type GetCustomizableParametersType()
    {
        return typeof(IneptipusParameters);
    }

    public override void OnTriggerEnterEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        if(!collider.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        mPlayerT = collider.transform;
    }

    protected override void SetDead(bool dead)
    {
        base.SetDead(dead);
        // Living bodies are kinematic with no gravity. Dead ones drop under physics.
        RigidBody.isKinematic = !dead;
        RigidBody.useGravity = dead;
    }
}
