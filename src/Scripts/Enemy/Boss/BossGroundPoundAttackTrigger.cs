/*
 * Empty marker component whose object the ground pound attack watches for in its trigger.
 */
using UnityEngine;

public class BossGroundPoundAttackTrigger : MonoBehaviour {
	
}
