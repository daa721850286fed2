// Stand-in of the Unity engine: Light, Skybox, LODGroup and LOD, keeping what is set on them.
using System;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
}

namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public sealed class LODGroup : Component
	{
		public bool enabled { get; set; } = true;
		public float size { get; set; } = 1f;
	}
}
