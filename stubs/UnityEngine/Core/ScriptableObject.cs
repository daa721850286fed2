// Stand-in of the Unity engine: ScriptableObject, a data object outside the scene.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.FillSerializedDefaults(so);
			so.name = "";
			so.Enable();
			return so;
		}

		// An asset as the editor saved it and the player loads it: named before it wakes (Awake, OnEnable).
		public static T CreateAsset<T>(string assetName) where T : ScriptableObject
		{
			T so = (T)Activator.CreateInstance(typeof(T), true);
			Cloner.FillSerializedDefaults(so);
			so.name = assetName;
			so.Enable();
			return so;
		}

		internal void Enable()
		{
			Engine.CallMethod(this, "Awake", null);
			Engine.CallMethod(this, "OnEnable", null);
		}

		internal override void OnDestroyInternal()
		{
			Engine.CallMethod(this, "OnDisable", null);
			Engine.CallMethod(this, "OnDestroy", null);
		}
	}
}
