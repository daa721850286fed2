/// <summary>
/// Follows a boss path and fires at set points along it. Each ShotEvent holds a progress threshold
/// and fires once per attack. StartAttack clears the Fired flags and starts the charge indicator;
/// Update fires each pending event once path progress reaches it, then restarts the indicator if
/// the list holds a later entry.
/// </summary>
public class BossStutteredPathAttack : BossPathAttack, IResettable
{
    [System.Serializable]
    public class BossShootEvent
    {
        [UnityEngine.Range(0, 1)]
        public float Progress;
        [UnityEngine.HideInInspector]
        public bool Fired;
    }

    private static readonly float sShotIndicatorDefaultTime = 0.25f;

    public ProjectileLauncher Launcher;
    public ProjectileLauncherParams LauncherParams;
    public BossShootChargeIndicator Indicator;
    public System.Collections.Generic.List<BossShootEvent> ShotEvents;

    public override void StartAttack()
    {
        base.StartAttack();
        enabled = true;

        for(int i = 0; i < ShotEvents.Count; ++i)
        {
            ShotEvents[i].Fired = false;
        }

        if(ShotEvents.Count > 0)
        {
            Indicator.StartCharge(sShotIndicatorDefaultTime);
        }
    }

    public override void StopAttack()
    {
        base.StopAttack();
        Indicator.gameObject.SetActive(false);
        enabled = false;
    }

    protected override void Update()
    {
        base.Update();

        float progress = PathFollowerAgent.PathFollower.Tween.GetProgress();
        for(int i = 0; i < ShotEvents.Count; ++i)
        {
            if (ShotEvents[i].Fired)
                continue;

            // Events at 0.3 and 0.7 fire when progress first reaches each one; if one frame jumps
            // past both, both fire in that frame.
            if (progress >= ShotEvents[i].Progress)
            {
                Shoot();
                ShotEvents[i].Fired = true;
				EnemyController.Animator.SetTrigger (global::BossShootAttack.ShootHash);
                Indicator.gameObject.SetActive(false);
                // The indicator restarts only when the list has an entry after this one, so the
                // last entry leaves it hidden.
                if (ShotEvents.Count > i + 1)
                {
                    Indicator.StartCharge(sShotIndicatorDefaultTime);
                }
            }
        }
    }

    private void Shoot()
    {
        PrepareCane(UnityEngine.Vector3.right * PathFollowerAgent.Direction.GetScalar());
        Launcher.ApplyParams(LauncherParams);
		Launcher.DoReset();
        Launcher.StartShooting();   
    }
    
    public void PrepareCane(UnityEngine.Vector3 dir)
    {
        UnityEngine.Vector3 pos = Indicator.transform.position;
        pos.z = 0;
        // LookAt toward position plus dir depends only on dir, so aiming before the move to the
        // indicator's spot gives the same rotation.
        Launcher.transform.LookAt(Launcher.transform.position + dir);
        Launcher.transform.position = pos;
        enabled = true;
    }
}
