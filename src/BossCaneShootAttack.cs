/*
 * A shoot attack that fires from the controller's cane launcher. Starting it moves the launcher to
 * the indicator's position with z set to 0, enables the component and notifies the attack start.
 * Stopping it hides the indicator.
 */
using UnityEngine;

public class BossCaneShootAttack : BossShootAttack
{
    public BossShootChargeIndicator Indicator;
    
    private void Start()
    {
        Launcher = EnemyController.CaneProjectileLauncher;
    }
    
    public override void StartAttack()
    {
        base.StartAttack();    
        PrepareCane();
    }

    public override void StopAttack()
    {
        base.StopAttack();
        Indicator.gameObject.SetActive(false);
    }

    public virtual void PrepareCane()
    {
        var indicatorPosition = Indicator.transform.position;
        indicatorPosition.z = 0.0f;
        
        Launcher.transform.position = indicatorPosition;
        
        enabled = true;
        
        NotifyAttackStart();
    }
}
