/*
 * Applies and removes one CharacterSkinData at a time on a character. ApplySkin first announces
 * the incoming skin on the object dispatcher (when present) and the global dispatcher. It then
 * hands the swap lists to the sibling swapper components, spawns hook prefabs and configures the
 * ghost effect. RemoveSkin undoes those steps and announces the removal afterwards. Each sibling
 * component is optional and looked up in Awake, so Awake must run before either call. The two
 * event objects are reused, so only the latest Skin is held in them.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class CharacterSkins : MonoBehaviour
{
	public ObjectEventDispatcher ObjectEventDispatcher;

	private List<GameObject> mAdditionalGameObjects = new List<GameObject>();

	private MaterialSwapper mMaterialSwapper;
	private SkinnedMeshSwapper mSkinnedMeshSwapper;
	private ModelHookLookup mModelHookLookup;
	private GhostEffect mGhostEffect;

	private CharacterSkinData mCurrentSkin;

	private CharacterSkinPreAppliedEvent mCharacterSkinPreAppliedEvent;
	private CharacterSkinPostRemovedEvent mCharacterSkinPostRemovedEvent;

	private void Awake()
	{
		mCharacterSkinPreAppliedEvent = new CharacterSkinPreAppliedEvent() { CharacterSkins = this };
		mCharacterSkinPostRemovedEvent = new CharacterSkinPostRemovedEvent() { CharacterSkins = this };

		ObjectEventDispatcher = ObjectEventDispatcher ?? GetComponent<ObjectEventDispatcher>();

		mMaterialSwapper = GetComponent<MaterialSwapper>();
		mSkinnedMeshSwapper = GetComponent<SkinnedMeshSwapper>();
		mModelHookLookup = GetComponent<ModelHookLookup>();
		mGhostEffect = GetComponent<GhostEffect>();
	}

	public void ApplySkin(CharacterSkinData skin)
	{
		// Only one skin can be active; applying while one is set is ignored, so RemoveSkin must
		// come first when switching skins.
		if (mCurrentSkin != null)
			return;

		mCharacterSkinPreAppliedEvent.Skin = skin;
		if (ObjectEventDispatcher)
			ObjectEventDispatcher.Dispatch(mCharacterSkinPreAppliedEvent);
		EventDispatcher<CharacterSkinPreAppliedEvent>.Dispatch(mCharacterSkinPreAppliedEvent);

		if (mSkinnedMeshSwapper && skin.SkinnedMeshSwapList)
		{
			mSkinnedMeshSwapper.ApplyMeshSwap(skin.SkinnedMeshSwapList);
		}

		if (mMaterialSwapper && skin.MaterialSwapList)
		{
			mMaterialSwapper.ApplyMaterialSwap(skin.MaterialSwapList);
		}

		if (mModelHookLookup)
		{
			// AdditionalGameObjects is read without a null check, so the asset must supply an
			// array; an empty one spawns nothing.
			for (var i = 0; i < skin.AdditionalGameObjects.Length; i++)
			{
				var additional = skin.AdditionalGameObjects[i];
				var transform = mModelHookLookup.GetModelTransform(additional.ModelHookID, true);
				mAdditionalGameObjects.Add(Instantiate(additional.Prefab, transform));
			}
		}

		if (mGhostEffect)
		{
			// With no ghost swaps the ghost effect is marked unavailable; RemoveSkin mirrors this
			// by clearing ghost skins or restoring availability.
			if (!ArrayExtensions.IsNullOrEmpty(skin.GhostEffectMaterialSwaps))
				mGhostEffect.SetGhostSkins(skin.GhostEffectMaterialSwaps);
			else
				mGhostEffect.IsAvailable = false;
		}

		mCurrentSkin = skin;
	}

	public void RemoveSkin(CharacterSkinData skin)
	{
		// Only the currently applied skin can be removed; any other skin, or none applied, does
		// nothing.
		if (mCurrentSkin == null || mCurrentSkin != skin)
			return;

		if (mSkinnedMeshSwapper && skin.SkinnedMeshSwapList)
		{
			mSkinnedMeshSwapper.RemoveMeshSwap(skin.SkinnedMeshSwapList);
		}

		if (mMaterialSwapper && skin.MaterialSwapList)
		{
			mMaterialSwapper.RemoveMaterialSwap(skin.MaterialSwapList);
		}

		// Spawned objects are destroyed under the same hook-lookup condition that ApplySkin used
		// to spawn them.
		if (mModelHookLookup)
		{
			for (var i = 0; i < mAdditionalGameObjects.Count; i++)
			{
				var go = mAdditionalGameObjects[i];
				Destroy(go);
			}

			mAdditionalGameObjects.Clear();
		}

		if (mGhostEffect)
		{
			if (!ArrayExtensions.IsNullOrEmpty(skin.GhostEffectMaterialSwaps))
				mGhostEffect.SetGhostSkins(null);
			else
				mGhostEffect.ResetIsAvailable();
		}

		// Cleared before the removal event is sent, so a handler of that event can apply another
		// skin.
		mCurrentSkin = null;

		mCharacterSkinPostRemovedEvent.Skin = skin;
		if (ObjectEventDispatcher)
			ObjectEventDispatcher.Dispatch(mCharacterSkinPostRemovedEvent);
		EventDispatcher<CharacterSkinPostRemovedEvent>.Dispatch(mCharacterSkinPostRemovedEvent);
	}
}
