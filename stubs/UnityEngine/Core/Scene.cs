// Stand-in of the Unity engine: Scene, a named container of root GameObjects (scenes hold no data here).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	internal class SceneData
	{
		static int s_NextHandle = 1;
		internal static readonly List<SceneData> loaded = new List<SceneData>();
		internal static SceneData active;
		static SceneData s_DontDestroyOnLoad;

		internal readonly List<GameObject> roots = new List<GameObject>();
		internal readonly string name;
		internal readonly string path;
		internal readonly int buildIndex;
		internal readonly int handle;
		internal bool isLoaded;

		static SceneData()
		{
			Reset("Boot");
		}

		internal SceneData(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
			path = "Assets/Scenes/" + name + ".unity";
			handle = s_NextHandle++;
		}

		internal static SceneData DontDestroyOnLoad
		{
			get
			{
				if (s_DontDestroyOnLoad == null)
					s_DontDestroyOnLoad = new SceneData("DontDestroyOnLoad", -1) { isLoaded = true };
				return s_DontDestroyOnLoad;
			}
		}

		internal static void Reset(string firstScene)
		{
			loaded.Clear();
			s_DontDestroyOnLoad = null;
			active = new SceneData(firstScene, 0) { isLoaded = true };
			loaded.Add(active);
		}
	}

	public struct Scene
	{
		internal readonly SceneData m_Data;

		internal Scene(SceneData data)
		{
			m_Data = data;
		}

		internal static SceneData DontDestroyOnLoadScene
		{
			get { return SceneData.DontDestroyOnLoad; }
		}

		public string name
		{
			get { return m_Data == null ? null : m_Data.name; }
		}

		public string path
		{
			get { return m_Data == null ? null : m_Data.path; }
		}

		public int handle
		{
			get { return m_Data == null ? 0 : m_Data.handle; }
		}

		public bool isLoaded
		{
			get { return m_Data != null && m_Data.isLoaded; }
		}

		public bool IsValid()
		{
			return m_Data != null;
		}

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			if (m_Data != null)
				rootGameObjects.AddRange(m_Data.roots);
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a.m_Data == b.m_Data;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a.m_Data != b.m_Data;
		}

		public override bool Equals(object other)
		{
			return other is Scene && this == (Scene)other;
		}

		public override int GetHashCode()
		{
			return handle;
		}
	}
}
