/*
 * An enemy controller that adds nothing to the behaviour of its EnemyController base.
 */
using UnityEngine;

public class PropellerStaticController : EnemyController
{

}
