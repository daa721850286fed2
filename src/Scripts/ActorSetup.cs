/*
 * Asset created from the editor menu that lists, for each actor name, a Wwise event, a speech
 * bubble prefab and a tint.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "ActorSetup.asset", menuName = "Briveria/Create Actor Setup", order = 1000)]
public class ActorSetup : ScriptableObject
{
	[Serializable]
	public class Info
	{
		[ActorName]
		public string actor;
		public AK.Wwise.Event wwiseEvent;
		public GameObject bubblePrefab;

		public Color bubbleTint = Color.white;
	}

	public Info[] data;
}
