/*
 * Holds two components. QuillUnlockHelper spends quills on an unlock. It counts as finished either
 * at once or when the HUD's quill tween reports back through OnTweenFinish. UnlockHelper stores
 * the quill costs for unlocking a world and its extension. Callers check CanUnlock, then set
 * UnlockStarted or Unlocked to true. They can poll UnlockFinished to learn when the spending and
 * animation are done.
 */
using UnityEngine;
using DG.Tweening;

public class QuillUnlockHelper : MonoBehaviour, IUICollectibleTweenControllerDelegate
{
    [SerializeField]
    private int mUnlockCost;

    private bool mUnlockStarted = false;
    private bool mUnlockFinished = false;

    public Transform QuillieDestinationTransform;

    public int ValuePerQuill = 1;

    public int UnlockCost { get { return mUnlockCost; } }

    public bool UnlockFinished { get { return mUnlockFinished; } }

    /// <summary>
    /// Alias for UnlockStarted, so reading or writing it has the same effects.
    /// </summary>
    public bool Unlocked { get { return UnlockStarted; } set { UnlockStarted = value; } }

    public bool UnlockStarted
    {
        get { return mUnlockStarted; }
        set
        {
            // Only real changes act, so setting true twice spends the quills once. Setting false
            // clears the started flag but leaves mUnlockFinished and the spent quills as they are.
            if (value != mUnlockStarted)
            {
                mUnlockStarted = value;

                if (mUnlockStarted)
                {
                    MonoBehaviourSingleton<SavegameManager>.instance.SpendQuills(mUnlockCost);
                    // With a destination, the HUD animates the quills to it and calls back through
                    // this object, so UnlockFinished stays false until OnTweenFinish runs.
                    if (QuillieDestinationTransform)
                    {
                        DestroyableMonoBehaviourSingleton<HudController>.instance.SpendQuillies(QuillieDestinationTransform.position, mUnlockCost, ValuePerQuill, this);
                    }
                    else
                    {
                        // Without a destination there is no animation, so the counter is refreshed
                        // and the unlock finishes at once.
                        DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateQuillCounter(true);
                        mUnlockFinished = true;
                    }
                }
            }
        }
    }

    public bool CanUnlock
    {
        // Example: cost 50 with 60 quills and no unlock started gives true; once started, it is
        // false whatever the count.
        get { return MonoBehaviourSingleton<SavegameManager>.instance.GetAllQuillCount() >= mUnlockCost && !mUnlockStarted; }
    }

    public void OnTweenFinish()
    {
        mUnlockFinished = true;
    }
}


/// <summary>
/// Holds the quill costs for unlocking a world and its extension, plus the world index and cached
/// setup, which are hidden in the inspector.
/// </summary>
public class UnlockHelper : MonoBehaviour
{
    [HideInInspector]
    public int WorldIndex;

    [Header("Unlock Costs")]
    [SerializeField]
    [Tooltip("Amount of quillies required to unlock the world.")]
    private int WorldUnlock;
    [SerializeField]
    [Tooltip("Amount of quillies required to unlock this world's extension.")]
    private int ExtensionUnlock;

    [HideInInspector]
    public WorldSetup CachedWorldSetup;

    public int WorldUnlockCost { get { return WorldUnlock; } }

    public int ExtensionUnlockCost { get { return ExtensionUnlock; } }
}
