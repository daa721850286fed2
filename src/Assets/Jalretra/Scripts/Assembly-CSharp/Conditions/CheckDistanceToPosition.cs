/*
 * Two navigation and distance conditions. CanReachTarget asks the NavMeshAgent for a path to a
 * game object's position or to a fixed point, and passes when the path's final corner lies within
 * MaxDistance of that target. CheckDistanceToPosition compares the straight-line distance from the
 * agent's transform to a point.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.AI;

namespace NodeCanvas.Tasks.Conditions{

	public class CanReachTarget : ConditionTask<NavMeshAgent>{

		[HideInInspector]
		public BBParameter<GameObject> GameObjectToCheck;
		[HideInInspector]
		public BBParameter<Vector3> PositionToCheck;
		public bool CheckGameObject = true;
		[SliderField(0f, 10)]
		public float MaxDistance = .5f;

		/// <summary>
		/// Created once at init and reused by every path query.
		/// </summary>
		private NavMeshPath mNavMeshPath = null;

		protected override string info
		{
			get{
				if (CheckGameObject)
				{
					return "Can Reach " + GameObjectToCheck;
				}
				else
				{
					return "Can Reach " + PositionToCheck;
				}
			}
		}

		protected override string OnInit(){
			mNavMeshPath = new NavMeshPath();
			return null;
		}

		protected override bool OnCheck(){
			Vector3 target = getTarget();
			if(agent.CalculatePath(target,mNavMeshPath)){
				var destination = mNavMeshPath.corners[mNavMeshPath.corners.Length - 1];
				var sqrtMaxDist = MaxDistance * MaxDistance;
				// Heights are levelled to the path end so only the horizontal offset counts: an
				// end at (1,0,0) and a target at (1.3,5,0.4) give 0.09+0.16=0.25, which meets a
				// 0.5 limit squared.
				target.y = destination.y;
				var sqrDist = Vector3.SqrMagnitude(destination - target);
				if(sqrDist <= sqrtMaxDist){
                    return true;
				}
			}
			return false;
		}

		private Vector3 getTarget(){
			if (CheckGameObject){
				return GameObjectToCheck.value.transform.position;				
			}
			else
			{
				return PositionToCheck.value;
			}
		}
	}

    [Name("Position Within Distance")]
    [Category("Vector3")]
	public class CheckDistanceToPosition : ConditionTask<Transform>{

		[RequiredField]
		public BBParameter<Vector3> CheckTarget;
		public CompareMethod CheckType = CompareMethod.LessThan;
		public BBParameter<float> Distance = 10;
		[SliderField(0, 0.1f)]
		public float Epsilon = 0.05f;

		protected override string info{
			get {return "Distance" + OperationTools.GetCompareString(CheckType) + Distance + " to " + CheckTarget;}
		}

		protected override bool OnCheck(){
			// Epsilon is passed to OperationTools.Compare as its tolerance.
			return OperationTools.Compare(Vector3.Distance(agent.position, CheckTarget.value), Distance.value, CheckType, Epsilon);
		}
	}
}
