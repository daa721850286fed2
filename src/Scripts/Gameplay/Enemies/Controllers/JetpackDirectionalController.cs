/*
 * Moves an enemy in one fixed level direction. Each physics step adds MovementSpeed along that
 * direction to the RigidbodyMover and leans the body toward it. A direction of None disables the
 * component on enable, and DoReset re-enables it so the check runs again.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyLeaning))]
public class JetpackDirectionalController : EnemyController, ICustomizableComponent
{
    [System.Serializable]
    public struct CustomParams
    {
        public Level2DDirection Direction;
    }

    public JetpackDirectionalController.CustomParams Params;
    public float MovementSpeed;

    private EnemyLeaning mLeaning;
    private RigidbodyMover mRigidbodyMover;
    private Vector3 mMovementDir;

    protected override void Awake()
    {
        base.Awake();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        mLeaning = this.GetComponentWithAssert<EnemyLeaning>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // With None the component turns itself off, so FixedUpdate never uses mMovementDir.
        if (Params.Direction == Level2DDirection.None)
        {
            enabled = false;
        }
        else
        {
            mMovementDir = (Vector3)Params.Direction.AsVector();
        }
    }

    public override void DoReset()
    {
        base.DoReset();
        enabled = true;
    }

    private void FixedUpdate()
    {
        Move();
    }

    private void Move()
    {
        mRigidbodyMover.AddToVelocity(mMovementDir * MovementSpeed);
        mLeaning.Apply(mMovementDir);
    }

    public System.Type GetCustomizableParametersType()
    {
        return typeof(JetpackDirectionalParameters);
    }
}
