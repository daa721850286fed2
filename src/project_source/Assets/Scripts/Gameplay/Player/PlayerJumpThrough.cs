/*
 * Lets the player pass through this platform from below by moving its object to a layer that
 * doesn't collide with the player. Each physics step checks whether player 0 is above the
 * collider's top face. After two consecutive steps below it, or while a global pass-through event
 * is in effect, the layer is swapped and the first material's render queue is lowered; otherwise
 * both return to their original values. Disabling restores the original layer unless the game is
 * paused.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerJumpThrough : MonoBehaviour
{
    /// <summary>
    /// Number of consecutive FixedUpdate steps the player must spend below the top face before
    /// collision is dropped.
    /// </summary>
    private static int NumFramesBelowToAllowJumpThrough = 2;

    private static int RenderQueueDefault = 3000;
    /// <summary>
    /// 3000 and 2450 are Unity's Transparent and AlphaTest queue values. The lower one is used
    /// while the player can pass through.
    /// </summary>
    private static int RenderQueueForJumpThrough = 2450;

    public MaterialManager MaterialManager;

    public DevBool IsLoggingLayerChangesEnabled;

    private BoxCollider mCollider;
    private int mOriginalLayer;
    private Transform mPlayerTransform;
    private bool mIsNotCollidingWithPlayerForJumpThrough = false;
    private bool mIsNotCollidingWithPlayerForGlobalPassThrough = false;
    private EventDispatcher<PlayerGlobalPassThroughEnable>.EventCallback mPlayerGlobalPassThroughEnableCallback;
    private EventDispatcher<PlayerGlobalPassThroughDisable>.EventCallback mPlayerGlobalPassThroughDisableCallback;
    private int mNumFramesBelow = 0;

    private void Awake()
    {
        mCollider = ComponentExtensions.GetComponentWithAssert<BoxCollider>(this);
        mOriginalLayer = gameObject.layer;

        if (MaterialManager)
        {
            // This value holds only until the first UpdateLayer call sets the queue from the
            // current state.
            MaterialManager.SetRenderQueue(0, RenderQueueForJumpThrough);
        }

        // Cached so that OnDestroy unsubscribes the same delegate instances.
        mPlayerGlobalPassThroughEnableCallback = OnPlayerGlobalPassThroughEnable;
        mPlayerGlobalPassThroughDisableCallback = OnPlayerGlobalPassThroughDisable;
        EventDispatcher<PlayerGlobalPassThroughEnable>.Subscribe(mPlayerGlobalPassThroughEnableCallback);
        EventDispatcher<PlayerGlobalPassThroughDisable>.Subscribe(mPlayerGlobalPassThroughDisableCallback);
    }

    private void Start()
    {
        PlayerLogic player = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
        mPlayerTransform = player.transform;
    }

    private void OnDestroy()
    {
        EventDispatcher<PlayerGlobalPassThroughEnable>.Unsubscribe(mPlayerGlobalPassThroughEnableCallback);
        EventDispatcher<PlayerGlobalPassThroughDisable>.Unsubscribe(mPlayerGlobalPassThroughDisableCallback);
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        gameObject.layer = mOriginalLayer;
    }

    private void FixedUpdate()
    {
        // If jump through global pass through is enabled, don't do anything.
        if (mIsNotCollidingWithPlayerForGlobalPassThrough)
        {
            // The frame counter is frozen while global pass-through holds; that flag alone keeps
            // the object on the non-colliding layer.
            return;
        }

        // Shift the check position up a little bit to give a little buffer
        Vector3 playerCheckPosition = mPlayerTransform.position;
        // With the top face at y 5, a player at 4.95 is checked at 5.05 and counts as above.
        playerCheckPosition.y += 0.1f;
        bool check = !CheckPlayerAboveCollider(playerCheckPosition);

        // If we should allow jump through, increment the frames below.
        if (check)
        {
            // Capped at the threshold. One step below gives 1, and the second gives 2, which
            // allows pass-through. A single step above resets the count to 0 and restores
            // collision at once.
            mNumFramesBelow = Mathf.Min(mNumFramesBelow + 1, NumFramesBelowToAllowJumpThrough);
        }
        else
        {
            // If not, these frames don't count
            mNumFramesBelow = 0;
        }

        // The number of frames below must be at least NumFramesBelowToAllowJumpThrough to trigger the enable flag.
        bool mustAllowJumpThrough = mNumFramesBelow >= NumFramesBelowToAllowJumpThrough;

        SetLayerForPlayerJumpThrough(mustAllowJumpThrough);
    }

    private bool CheckPlayerAboveCollider(Vector3 playerPosition)
    {
        Vector3 relativeColliderTopCenter = mCollider.size * 0.5f;
        // Half the local height, scaled to world units; a size.y of 1 at scale 2 gives 1.
        relativeColliderTopCenter.y *= transform.lossyScale.y;
        Vector3 colliderTopCenter = mCollider.bounds.center + (transform.up * relativeColliderTopCenter.y);

        bool playerIsAboveCollider;
        if (transform.rotation != Quaternion.identity)
        {
            Vector3 colliderUpDir = transform.up;
            // An up vector that points downward is flipped, so "above" always means the
            // upward-facing side of the platform.
            if (colliderUpDir.y < 0)
            {
                colliderUpDir *= -1;
            }

            colliderTopCenter = mCollider.bounds.center + (colliderUpDir * relativeColliderTopCenter.y);

            Vector3 playerToTopCenter = playerPosition - colliderTopCenter;
            // Positive when the player lies on the upward side of the plane through the top
            // centre.
            float x = Vector3.Dot(colliderUpDir, playerToTopCenter);
            playerIsAboveCollider = x > 0f;
        }
        else
        {
            playerIsAboveCollider = playerPosition.y > colliderTopCenter.y;
        }

        return playerIsAboveCollider;
    }

    private void OnPlayerGlobalPassThroughEnable(PlayerGlobalPassThroughEnable ev)
    {
        SetLayerForGlobalPassThroughEnable(true);
    }

    private void OnPlayerGlobalPassThroughDisable(PlayerGlobalPassThroughDisable ev)
    {
        SetLayerForGlobalPassThroughEnable(false);
    }

    private void SetLayerForPlayerJumpThrough(bool isNotCollidingWithPlayerEnabled)
    {
        mIsNotCollidingWithPlayerForJumpThrough = isNotCollidingWithPlayerEnabled;
        UpdateLayer();
    }

    private void SetLayerForGlobalPassThroughEnable(bool isNotCollidingWithPlayerEnabled)
    {
        mIsNotCollidingWithPlayerForGlobalPassThrough = isNotCollidingWithPlayerEnabled;
        UpdateLayer();
    }

    private void UpdateLayer()
    {
        int newLayer = mOriginalLayer;
        int newRenderQueue = RenderQueueDefault;
        if (mIsNotCollidingWithPlayerForJumpThrough || mIsNotCollidingWithPlayerForGlobalPassThrough)
        {
            newLayer = Layers.LayerDoesntCollideWithPlayer.ID;
            newRenderQueue = RenderQueueForJumpThrough;
        }

        if (MaterialManager)
        {
            MaterialManager.SetRenderQueue(0, newRenderQueue);
        }

        gameObject.layer = newLayer;
    }
}
