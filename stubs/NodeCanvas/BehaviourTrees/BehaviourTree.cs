// Replacement of NodeCanvas: BehaviourTree, a graph that ticks a tree of nodes from its root, once or repeatedly.
using NodeCanvas.Framework;

namespace NodeCanvas.BehaviourTrees
{
	public class BehaviourTree : Graph
	{
		public BTNode primeNode;
		public bool repeat = true;

		Status m_RootStatus = Status.Resting;

		protected override void OnGraphStarted()
		{
			m_RootStatus = Status.Resting;
			Tick();
		}

		protected override void OnGraphUpdate()
		{
			Tick();
		}

		void Tick()
		{
			if (primeNode == null)
			{
				Stop(false);
				return;
			}
			if (m_RootStatus != Status.Running)
				primeNode.Reset();
			m_RootStatus = primeNode.Execute(this);
			if (m_RootStatus != Status.Running && !repeat && isRunning)
				Stop(m_RootStatus == Status.Success);
		}

		protected override void OnGraphStoped()
		{
			if (primeNode != null)
				primeNode.Reset();
		}
	}
}
