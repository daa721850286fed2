/*
 * A quill pickup that destroys itself when collected or when pickups are reset, and does nothing
 * in DoSpawn. The Obsolete attribute, with its error flag set to true, makes any reference to this
 * type a compile error.
 */
using UnityEngine;

[System.Obsolete("Class is deprecated, please use QuillPickup instead", true)]
public class SpawnableQuillPickup : BasePickup {
    private Destroy mDestroy;
    /// <summary>
    /// Returning false means the base collect logic does not disable the object; the explicit
    /// destroy in Collect removes it.
    /// </summary>
    protected override bool DisableOnCollect { get { return false; } }

    protected override void Awake() {
        base.Awake();
        mDestroy = this.GetComponentWithAssert<Destroy>();
        EventDispatcher<PickupsReset>.Subscribe( OnPickupsReset );
    }

    protected override void OnDestroy() {
        EventDispatcher<PickupsReset>.Unsubscribe( OnPickupsReset );
        base.OnDestroy();
    }

    protected override void OnEnable() {

        if(Singleton<PauseController>.instance.IsPaused)
            return;

        // Recentres the dynamic child on each enable that is not caused by pausing.
        Dynamic.transform.localPosition = Vector3.zero;
    }

    public override void Collect( PlayerLogic player ) {
        base.Collect( player );

        // Destroyed before the HUD tween reads the dynamic position.
        mDestroy.DestroyObject();

        if(DestroyableMonoBehaviourSingleton<HudController>.exists) {
            DestroyableMonoBehaviourSingleton<HudController>.instance.TweenQuillieToHud( Dynamic.transform.position, transform.lossyScale, PickupData.Value );
        }
    }

    public override void DoSpawn() {
        // Don't Spawn - This handled by the quill controller manually
    }

    void OnPickupsReset( PickupsReset eventParams ) {
        // A pickups reset removes this quill entirely instead of restoring it.
        mDestroy.DestroyObject();
    }
}
