/*
 * Ground pound attack. While it is active, its trigger object is shown. When that object enters
 * this component's collider, an effect and an attack object are taken from the pool at that spot,
 * levelled to this object's height. It can optionally clear the boss's thrown items.
 */
using UnityEngine;

public class BossGroundPoundAttack : BossAttack {

	public static readonly int GroundPoundHash = Animator.StringToHash("GroundPound");

	public BossGroundPoundAttackTrigger Trigger;
	public GameObject GroundPoundAttack;
	public GameObject GroundPoundFX;
	public bool DestroysThrowables;

	private void Start() {
		enabled = false;
	}

	public override void StartAttack() {
		base.StartAttack();
		
		enabled = true;
		Trigger.gameObject.SetActive(true);
	}

	public override void StopAttack() {
		base.StopAttack();

		enabled = false;
		Trigger.gameObject.SetActive(false);
		// Clears the ground pound animator flag when stopping.
		EnemyController.Animator.SetBool(GroundPoundHash, false);
	}

	private void OnTriggerEnter(Collider other) {
		// Unity sends trigger messages to disabled components as well, so the active check drops
		// hits outside the attack. Any other collider is ignored.
		if (!isActiveAndEnabled || (other.gameObject != Trigger.gameObject)) {
			return;
		}

		InstantiateAttack(other.transform.position);
	}

	private void InstantiateAttack(Vector3 position) {
		position.y = transform.position.y;

		DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(GroundPoundFX, null, position);
		DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(GroundPoundAttack, null, position);

		if (DestroysThrowables) {
			EnemyController.ClearBoundThrowables();
		}
	}
}
