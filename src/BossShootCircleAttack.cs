/// <summary>
/// Adds a charge indicator to the boss shot: PrepareCane starts it for ChargeTime seconds and
/// reports the attack start, and StopAttack also hides it.
/// </summary>
public class BossShootCircleAttack : global::BossShootAttack
{
	public BossShootChargeIndicator Indicator;
	public float ChargeTime = 0.25f;

	public override void StopAttack()
	{
		base.StopAttack ();
		Indicator.gameObject.SetActive (false);
	}

	public virtual void PrepareCane()
	{
		Indicator.StartCharge (ChargeTime);
		NotifyAttackStart ();
	}
}
