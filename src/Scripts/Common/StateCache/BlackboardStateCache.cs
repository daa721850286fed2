/*
 * Lets an ObjectStateCache save and restore the Blackboard on this object.
 */
using NodeCanvas.Framework;
using UnityEngine;

[RequireComponent(typeof(Blackboard))]
public class BlackboardStateCache : AdditionalStateCache<BlackboardDataCacheRecord>
{
}
