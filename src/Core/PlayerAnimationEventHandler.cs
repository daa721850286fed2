/*
 * Receives string animation events from the player's animator and, on the footstep event, spawns
 * the tracked surface's footstep particle prefab on the player. PlayerLogic is looked up in Start.
 */
using UnityEngine;

/// <summary>
/// Contains animation events used by the PlayerAnimationSystem.
/// </summary>
public class PlayerAnimationEventHandler : AnimationEventHandler
{
    private PlayerLogic mPlayerLogic;

    private void Start()
    {
        mPlayerLogic = GetComponentInParent<PlayerLogic>();
    }

    public void AkEvent(string eventString)
    {
        // Any other event string is ignored entirely, including for logging. Comparing hashes
        // reuses the precomputed static value.
        if (Animator.StringToHash(eventString) == PlayFootstepAkEventHash)
        {
            if (IsEventFlagLogging)
            {    
                Log("AkEvent (PlayerAnimationEventHandler)", eventString);
            }
            
            ObjectSurfaceEffectsSettings settings = mPlayerLogic.ObjectSurfaceTracker.SurfaceEffectsSettings;
            if ((settings != null) && (settings.FootstepParticlePrefab))
            {
                mPlayerLogic.PlayerFX.PlayFX(settings.FootstepParticlePrefab, mPlayerLogic.gameObject, Vector3.zero);
            }
        }
    }

    private static readonly int PlayFootstepAkEventHash = Animator.StringToHash("Play_Fs_Yooka");
}
