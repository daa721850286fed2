// Stand-in of the Unity engine: LayerMask and the project's table of layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		static readonly string[] s_DefaultNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		static readonly string[] s_Names = CreateNames();

		[SerializeField]
		int m_Mask;

		static string[] CreateNames()
		{
			string[] names = new string[32];
			for (int i = 0; i < names.Length; i++)
				names[i] = i < s_DefaultNames.Length ? s_DefaultNames[i] : "";
			return names;
		}

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= s_Names.Length)
				return "";
			return s_Names[layer];
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			for (int i = 0; i < s_Names.Length; i++)
			{
				if (s_Names[i] == layerName)
					return i;
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
				throw new ArgumentNullException("layerNames");
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}

		/// <summary>Names a user layer (8 to 31), as the project's Tags and Layers settings do.</summary>
		public static void SetLayerName(int layer, string layerName)
		{
			if (layer < 8 || layer >= s_Names.Length)
				throw new ArgumentOutOfRangeException("layer", "Only user layers 8 to 31 can be named.");
			s_Names[layer] = layerName ?? "";
		}

		public override string ToString()
		{
			return m_Mask.ToString();
		}
	}
}
