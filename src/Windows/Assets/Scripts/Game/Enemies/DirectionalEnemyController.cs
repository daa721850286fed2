/*
 * Subclass of EnemyController that adds or overrides nothing.
 */
using UnityEngine;

public class DirectionalEnemyController : EnemyController
{

}
