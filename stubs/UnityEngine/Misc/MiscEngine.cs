// Stand-in of the Unity engine: the player loop's per-frame step of async operations, directors, navigation agents and audio sources.
using UnityEngine.AI;
using UnityEngine.Playables;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void MiscUpdate()
		{
			AsyncOperation.UpdateAll();
			PlayableDirector.UpdateAll();
			NavMeshAgent.UpdateAll();
			AudioSource.UpdateAll();
		}

		static partial void MiscReset()
		{
			AsyncOperation.ResetAll();
			PlayableDirector.ResetAll();
			NavMeshAgent.ResetAll();
			AudioSource.ResetAll();
			AudioListener.ResetAll();
			SceneManager.ResetState();
			Resources.ResetState();
			AssetBundle.ResetState();
			Profiler.ResetState();
			Cursor.ResetState();
		}
	}
}
