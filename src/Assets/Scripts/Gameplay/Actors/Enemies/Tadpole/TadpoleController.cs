using System;
using UnityEngine;

public class TadpoleController : EnemyController, ICustomizableComponent
{
    private static readonly int sSpeedHash = Animator.StringToHash("Speed");

    [Serializable]
    public struct CustomParams
    {
        public float SwimDistance;
        public float SwimSpeed;
        public bool StartSwimmingLeft;
    }

    public CustomParams Params;

    private Vector3 mSwimStartPosition;
    private float mSwimProgress;

    protected override void OnEnable()
    {
        base.OnEnable();
        if (Singleton<PauseController>.instance.IsPaused) return;
        mSwimStartPosition = transform.position;
        mSwimProgress = 0f;
    }

    private void Update()
    {
        if (IsDead || Params.SwimDistance <= 0f || Params.SwimSpeed <= 0f) return;

        mSwimProgress += Params.SwimSpeed * Time.deltaTime;
        float offset = Mathf.PingPong(mSwimProgress, Params.SwimDistance);
        float direction = Params.StartSwimmingLeft ? -1f : 1f;
        bool returning = Mathf.Repeat(mSwimProgress, Params.SwimDistance * 2f) > Params.SwimDistance;

        transform.position = mSwimStartPosition + Vector3.right * (direction * offset);
        transform.rotation = Quaternion.LookRotation((returning ? -direction : direction) * Vector3.right, Vector3.up);
        Animator.SetFloat(sSpeedHash, Params.SwimSpeed);
    }

    public Type GetCustomizableParametersType()
    {
        return typeof(TadpoleParameters);
    }
}
