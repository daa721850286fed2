// Replacement of NodeCanvas: BehaviourTreeOwner, the component that runs a behaviour tree on its GameObject.
using NodeCanvas.Framework;

namespace NodeCanvas.BehaviourTrees
{
	public class BehaviourTreeOwner : GraphOwner<BehaviourTree>
	{
		public bool repeat
		{
			get { return behaviour != null && behaviour.repeat; }
			set
			{
				if (behaviour != null)
					behaviour.repeat = value;
			}
		}
	}
}
