/*
 * Data asset for one tonic whose behaviour lives in a TonicLogic loaded from its own asset bundle.
 * Activate and Deactivate each start a coroutine on the CoroutineHelper singleton, since a
 * ScriptableObject cannot run one itself, and both are ignored while either is in progress.
 * Activation loads the bundle, copies the logic asset and activates the copy; deactivation
 * reverses these steps and then frees unused assets.
 */
using System;
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "Tonic", menuName = "Tonics/Tonic")]
public class Tonic : ScriptableObject
{
	public enum TonicType
	{
		Useful,
		Cosmetic,
		Effect
	}

	public string Guid;

	public Tonic.TonicType Type;

	public TonicTag[] Tags;

	public TextData Text;

	public int NameIndex;

	public int NameHash;

	public int DescriptionIndex;

	public int DescriptionHash;

	public Sprite Preview;

	public bool UnlockedInitially;

	public bool SecretDescription;

	public bool SecretUnlock;

	public int UnlockPrice;

	public int ActivatePrice;

	public bool OverworldTonic;

	public bool ActivateImmediately;

	public bool UpsideDownTitle;

	public bool UseLowerFPS;

	/// <summary>
	/// Bundle path built from the asset name in OnEnable.
	/// </summary>
	private string mBundleName;

	private TonicLogic mTonicLogicAsset;

	/// <summary>
	/// The running copy; Activate and Deactivate are called on it, not on the loaded asset.
	/// </summary>
	private TonicLogic mTonicLogic;

	public float QuillMultiplier = 1f;

	public EDlc DLC = EDlc.Invalid;

	public bool IsActivating { get; private set; }

	public bool IsDeactivating { get; private set; }

	private void OnEnable()
	{
		// For example, an asset named SpeedUp maps to tonics/speedup.
		mBundleName = "tonics/" + base.name.ToLower();
	}

	private void OnDestroy()
	{
		if (mTonicLogic)
		{
			UnityEngine.Object.Destroy(mTonicLogic);
		}
	}

	public void Activate()
	{
		if (IsActivating)
		{
			return;
		}
		if (IsDeactivating)
		{
			return;
		}
		MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(ActivationCoroutine());
	}

	private IEnumerator ActivationCoroutine()
	{
		this.IsActivating = true;
		MonoBehaviourSingleton<AsyncLoader>.instance.AddRequiredAssetBundle(this.mBundleName);
		// Waits until the loader has no loads in flight before reading from the bundle.
		while (MonoBehaviourSingleton<AsyncLoader>.instance.IsLoading)
		{
			yield return null;
		}
		// The logic asset is expected to be the tonic's name plus Logic.asset inside that bundle.
		AssetBundles.AssetBundleLoadAssetOperation loadAssetOperation = AssetBundles.AssetBundleManager.LoadAssetAsync(this.mBundleName, base.name + "Logic.asset", typeof(TonicLogic));
		yield return loadAssetOperation;
		this.mTonicLogicAsset = loadAssetOperation.GetAsset<TonicLogic>();
		this.mTonicLogic = UnityEngine.Object.Instantiate<TonicLogic>(this.mTonicLogicAsset);
		mTonicLogic.Activate();
		this.IsActivating = false;
		yield break;
	}

	public void Deactivate(Action<Tonic> onFinishedCallback)
	{
		if (IsDeactivating)
		{
			return;
		}
		if (IsActivating)
		{
			return;
		}
		MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(DeactivationCoroutine(onFinishedCallback));
	}

	private IEnumerator DeactivationCoroutine(Action<Tonic> onFinishedCallback)
	{
		IsDeactivating = true;
		// The copy is deactivated and destroyed before the bundle is released.
		this.mTonicLogic.Deactivate();
		UnityEngine.Object.Destroy(this.mTonicLogic);
		this.mTonicLogic = null;
		Resources.UnloadAsset(this.mTonicLogicAsset);
		this.mTonicLogicAsset = null;
		yield return null;
		MonoBehaviourSingleton<AsyncLoader>.instance.RemoveRequiredAssetBundle(this.mBundleName);
		while (MonoBehaviourSingleton<AsyncLoader>.instance.IsLoading)
		{
			yield return null;
		}
		yield return null;
		// Assets freed by dropping the bundle are unloaded before the callback reports completion.
		yield return Resources.UnloadUnusedAssets();
		this.IsDeactivating = false;
		if (onFinishedCallback != null)
		{
			onFinishedCallback(this);
		}
	}
}
