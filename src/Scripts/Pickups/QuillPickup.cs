/*
 * A quill pickup. Collecting it tweens a quill icon to the HUD and, outside 2D scenes, records the
 * value in the save game. Enabling and disabling it register and unregister it with the shared
 * QuillieRenderer, and SetVisible does the same on demand. Enabling also locks or frees Z movement
 * depending on whether the scene is 2D.
 */
using UnityEngine;

public class QuillPickup : BasePickup {
    public float GizmoScale = 20.0f;
    public Vector3 GizmoOffset = Vector3.zero;
    public bool UseQuillRenderer = true;

    public override void Collect( PlayerLogic player ) {
        base.Collect(player);

        // The HUD is optional; the icon tween is skipped when no HudController exists.
        if (DestroyableMonoBehaviourSingleton<HudController>.exists) {
            DestroyableMonoBehaviourSingleton<HudController>.instance.TweenQuillieToHud(Dynamic.transform.position, transform.lossyScale, PickupData.Value);
        }

        if (DestroyableMonoBehaviourSingleton<WorldInfo>.exists && !DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
            MonoBehaviourSingleton<SavegameManager>.instance.CollectOverworldQuills( PickupData.Value );
    }

    protected override void OnEnable() {
        base.OnEnable();

        // Enable and disable callbacks caused by pausing are ignored, so renderer registration and
        // constraints stay as they were.
        if(Singleton<PauseController>.instance.IsPaused)
            return;

        if(UseQuillRenderer && DestroyableMonoBehaviourSingleton<QuillieRenderer>.exists) {
            DestroyableMonoBehaviourSingleton<QuillieRenderer>.instance.RegisterQuillie( this );
        }

        if(DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
            Rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
        else
            Rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
    }
    private void OnDisable() {

        if(Singleton<PauseController>.instance.IsPaused)
            return;

        if(UseQuillRenderer && DestroyableMonoBehaviourSingleton<QuillieRenderer>.exists) {
            DestroyableMonoBehaviourSingleton<QuillieRenderer>.instance.UnregisterQuillie( this );
        }
    }

    public virtual void SetVisible( bool visible ) {
        // Inactive quills are skipped, so SetVisible cannot register a quill whose object is
        // disabled.
        if(!gameObject.activeInHierarchy)
            return;

        if(UseQuillRenderer && DestroyableMonoBehaviourSingleton<QuillieRenderer>.exists) {
            if(visible)
                DestroyableMonoBehaviourSingleton<QuillieRenderer>.instance.RegisterQuillie( this );
            else
                DestroyableMonoBehaviourSingleton<QuillieRenderer>.instance.UnregisterQuillie( this );
        }
    }
}
