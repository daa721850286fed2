/*
 * Missile attack that plays the missile state facing the camera. While enabled, it fires each time
 * the animation raises the Shoot flag.
 */
using UnityEngine;

public class BossHomingMissileAttack : BossShootAttack {

	private static readonly string sShootAnimFlag = "Shoot";

	public override void StartAttack() {
		enabled = true;
		
		EnemyController.SetState(BossController.States.MissileShooting);
		EnemyController.LookAt.SetDefault();
	}

	private void Update() {
		if (EnemyController.AnimEventHandler.IsUpdateFlagSet(sShootAnimFlag)) {
			Shoot();
		}
	}
}
