/*
 * Initialises the Regular, Charger and Jumper miniminion behaviour pools in Awake.
 */
using UnityEngine;

public class EnemyBehaviourInitialiser : MonoBehaviour
{	
	void Awake()
	{
		MiniminionTypeBehaviourRegular.InitialisePool();
		MiniminionTypeBehaviourCharger.InitialisePool();
		MiniminionTypeBehaviourJumper.InitialisePool();
	}
}
