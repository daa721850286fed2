/*
 * Holds a pickup's data. The identifier and level state come from the scene instance, while the
 * type and value come from the prefab; each copy method takes only its own half.
 */
using System;
using UnityEngine;

public class PickupData : MonoBehaviour {

	public int Identifier;
	public PickupType Type;
	public int Value = 1;

	[SerializeField, HideInInspector]
	private LevelState mLevelState = global::LevelState.State1;
	
	public LevelState LevelState {
		get {
			return mLevelState;
		}
		set {
			mLevelState = value;
		}
	}

	public void UpdatePickupDataFromPrefabPickupData(PickupData prefabData) {
		Type = prefabData.Type;
		Value = prefabData.Value;
	}

	public void SetSceneDataOnNewPrefabInstance(PickupData scenePickupData) {
		Identifier = scenePickupData.Identifier;
		LevelState = scenePickupData.LevelState;
	}
}
