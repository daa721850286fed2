// Replacement of NodeCanvas: GlobalBlackboard, a blackboard found by its name from any graph ("Name/variable").
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
	public class GlobalBlackboard : Blackboard
	{
		static readonly List<GlobalBlackboard> s_All = new List<GlobalBlackboard>();

		public static List<GlobalBlackboard> allGlobals
		{
			get
			{
				s_All.RemoveAll(bb => bb == null);
				return s_All;
			}
		}

		public static GlobalBlackboard Find(string name)
		{
			foreach (GlobalBlackboard bb in allGlobals)
			{
				if (bb.name == name)
					return bb;
			}
			return null;
		}

		void Awake()
		{
			if (!s_All.Contains(this))
				s_All.Add(this);
		}

		void OnDestroy()
		{
			s_All.Remove(this);
		}
	}
}
