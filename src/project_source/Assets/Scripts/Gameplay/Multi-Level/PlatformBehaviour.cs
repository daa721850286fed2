/*
 * Abstract hooks that PlatformController calls when the player enters or leaves a platform
 * trigger.
 */
using UnityEngine;

public abstract class PlatformBehaviour : MonoBehaviour
{
    public abstract void EnterPlatform();
    public abstract void LeavePlatform();
}
