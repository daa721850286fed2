/*
 * Inspector-serialized list of per-component settings: which component, what distance is measured
 * from (MainCamera by default), and enable distances of 120 when in view and 40 when not.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoComponentLOD : MonoBehaviour
{
	[Header("LightFader and FadeShadows distances are overridden from their params")]
	public List<AutoComponentLODData> AutoComponentLODDataList = new List<AutoComponentLODData>();

	[System.Serializable]
	public class AutoComponentLODData
	{
		public ComponentToLOD ComponentToLOD;

		public ComponentLOD.DistanceFromObjectType DistanceFromObjectType = ComponentLOD.DistanceFromObjectType.MainCamera;

		public float InViewEnableDistance = 120;
		public float NotInViewEnableDistance = 40;
	}
}
