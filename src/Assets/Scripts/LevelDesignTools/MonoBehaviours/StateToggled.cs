/*
 * Shows or hides its children depending on whether the scene's starting level state is among a set
 * of LevelState flags. The flags are kept in step with an older serialized list of LevelStateEnum
 * values: each load rebuilds the flags from the list, and each save rewrites the list from the
 * flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class StateToggled : MonoBehaviour, ISerializationCallbackReceiver
{
    [FormerlySerializedAs("ValidLevelStates")]
    [SerializeField]
    private List<LevelStateEnum> mOldValidLevelStates = new List<LevelStateEnum>(2);
    [SerializeField]
    private LevelState mLevelStates = LevelState.None;
    public LevelState ValidLevelStates { get { return mLevelStates; } set { mLevelStates = value; } }

    private void Awake()
    {
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Applied on each enable, except while paused.
        ToggleState(MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState);
    }

    public bool IsValidLevelState(LevelState levelState)
    {
        // Any shared bit counts: flags holding State1 and another state, queried with State1, give
        // a non-zero AND and so true.
        return ValidLevelStates == LevelState.None || ((ValidLevelStates & levelState) != 0);
    }

    public void ToggleState(LevelState levelState)
    {
        Toggle(IsValidLevelState(levelState));
    }

    public void Toggle(bool active)
    {
        transform.ForEachChild((child) =>
        {
            child.gameObject.SetActive(active);
        });
    }

    public bool IsToggled()
    {
        return transform.IsTrueForEachChild((child) =>
        {
            bool active = true;

            // Checks activeSelf, so a child counts as active even under an inactive parent.
            return child.gameObject.activeSelf == active;
        });
    }
    #region - Serialization

    public void OnAfterDeserialize()
    {
        // The flags are rebuilt from the old list on every load, so that list decides the loaded
        // value.
        mLevelStates = LevelState.None;

        for (int i = 0; i < mOldValidLevelStates.Count; ++i)
        {
            LevelStateEnum oldValue = mOldValidLevelStates[i];
            // The +1 offset mirrors the i - 1 in OnBeforeSerialize; old value 0 maps to Values[1].
            int valueIndex = (int)oldValue + 1;
            LevelState newValue = LevelStateExtensions.Values[valueIndex];
            mLevelStates |= newValue;
        }
    }

    public void OnBeforeSerialize()
    {
        mOldValidLevelStates.Clear();
        if (mLevelStates != LevelState.None)
        {
            for (int i = 0; i < LevelStateExtensions.Values.Length; ++i)
            {
                LevelState levelStateEnum = LevelStateExtensions.Values[i];
                if (levelStateEnum != LevelState.None)
                {
                    // A value is written only when all of its bits are set in the flags.
                    bool isLevelStateSet = (mLevelStates & levelStateEnum) == levelStateEnum;

                    if (isLevelStateSet)
                    {
                        LevelStateEnum levelState = (LevelStateEnum)(i - 1);
                        mOldValidLevelStates.Add(levelState);
                    }
                }
            }
        }
    }
    #endregion
}
