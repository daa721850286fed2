// Stand-in of the Unity engine: AsyncOperation, a background job that finishes over the engine's frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		static readonly List<AsyncOperation> s_Running = new List<AsyncOperation>();

		float m_Progress;
		bool m_IsDone;
		int m_StartFrame;
		Action<AsyncOperation> m_Completed;

		internal bool m_Sequential;
		internal int m_FramesToLoad = 1;
		internal Action m_OnFinish;

		public AsyncOperation()
		{
			allowSceneActivation = true;
		}

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public bool allowSceneActivation { get; set; }

		internal override bool keepWaitingInternal
		{
			get { return !m_IsDone; }
		}

		internal void Start()
		{
			m_StartFrame = Time.frameCount;
			s_Running.Add(this);
		}

		internal void Finish()
		{
			if (m_IsDone)
				return;
			s_Running.Remove(this);
			if (m_OnFinish != null)
				m_OnFinish();
			m_Progress = 1f;
			m_IsDone = true;
			Action<AsyncOperation> handler = m_Completed;
			m_Completed = null;
			if (handler != null)
				handler(this);
		}

		bool Step()
		{
			if (m_FramesToLoad > 0)
			{
				m_FramesToLoad--;
				m_Progress = m_Sequential ? Mathf.Min(0.9f, m_Progress + 0.45f) : 0.5f;
				if (m_FramesToLoad > 0 || m_Sequential)
					return false;
			}
			if (m_Sequential && !allowSceneActivation)
				return false;
			Finish();
			return true;
		}

		internal static void UpdateAll()
		{
			bool sequentialTurn = true;
			foreach (AsyncOperation op in s_Running.ToArray())
			{
				if (op.m_IsDone || op.m_StartFrame == Time.frameCount)
				{
					if (op.m_Sequential)
						sequentialTurn = false;
					continue;
				}
				if (op.m_Sequential)
				{
					if (!sequentialTurn)
						continue;
					if (!op.Step())
						sequentialTurn = false;
					continue;
				}
				op.Step();
			}
		}

		internal static void ResetAll()
		{
			s_Running.Clear();
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}
}
