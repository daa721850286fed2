/*
 * Switches between two objects: ObjectOn is active when the state is on, and the optional
 * ObjectOff is active when it is off. OnEnable applies the default state unless the game is
 * paused. ToggleObject flips the stored state rather than reading either object's active flag.
 */
using UnityEngine;

public class ObjectToggle : MonoBehaviour
{
    
    [Tooltip("This object will be turned on if the object is on.")]
    public GameObject ObjectOn;

    [Tooltip("This object, if set, will be turned on if the object is deemed off.")]
    public GameObject ObjectOff;
    public bool ObjectOnByDefault = true;

    // Private

    private bool mObjectOn = true;

    // Functions
    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Re-applies the default each time this component is enabled, so any toggled state is
        // lost.
        TurnObjectOn(ObjectOnByDefault);
    }

    public void TurnObjectOn(bool on)
    {
        mObjectOn = on;

        // Only turn off if this object has been specified
        if (ObjectOff != null)
        {
            ObjectOff.SetActive(!mObjectOn);
        }

        ObjectOn.SetActive(mObjectOn);
    }

    public void ToggleObject()
    {
        TurnObjectOn(!mObjectOn);
    }
}
