/*
 * Tags a pickup with the collectible category it counts toward; when the component is reset in the
 * editor, it fills in Pickup and picks Quills for quill pickups.
 */
using UnityEngine;

public class RareCollectible : MonoBehaviour {

    [Tooltip("If the type of collectible you want to track is not on the dropdown list then it's not supported.")]
    public ETrackableCollectibles CollectibleType;
    public BasePickup Pickup;

    public void OnEnable()
    {
        if( Singleton<PauseController>.instance.IsPaused )
            return;
    }

    private void Reset()
    {
        // Reset runs when the component is added or reset in the editor; any BasePickup other than
        // QuillPickup leaves CollectibleType unchanged.
        Pickup = GetComponent<BasePickup>();

        if (Pickup is QuillPickup)
        {
            CollectibleType = ETrackableCollectibles.Quills;
        }
    }

}
