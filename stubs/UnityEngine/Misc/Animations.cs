// Stand-in of the Unity engine: UnityEngine.Animations (the constraint axes).
using System;

namespace UnityEngine.Animations
{
	[Flags]
	public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
