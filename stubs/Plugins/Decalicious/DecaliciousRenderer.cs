// Replacement of Decalicious: DecaliciousRenderer, the camera component that draws the decals (no rendering here).
using UnityEngine;

namespace ThreeEyedGames
{
	public class DecaliciousRenderer : MonoBehaviour
	{
	}
}
