/*
 * Broadcasts prompt activated on enable and prompt deactivated on disable, with no payload.
 */
using UnityEngine;

public class LevelEntrancePrompt : MonoBehaviour
{
    void OnEnable()
    {
        EventDispatcher<LevelEntrancePromptActivated>.Dispatch();
    }

    void OnDisable()
    {
        EventDispatcher<LevelEntrancePromptDeactivated>.Dispatch();
    }
}
