/*
 * Sets objects active, inactive or flipped when a collider with a chosen tag enters or leaves this
 * trigger. Each list entry pairs an object with the event it reacts to and an action. Enter and
 * exit callbacks filter by tag and run every entry whose event matches, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectTrigger : MonoBehaviour
{
    // Enums.

    public enum ObjectTriggerEvent
    {
        Enter,
        Exit
    }
    public enum ObjectTriggerAction
    {
        Enable,
        Disable,
        Toggle
    }



    // Public

    public string TriggerOnTag = "Player";
    [System.Serializable]
    public class ObjectTriggerInstance
    {
        public GameObject Object;
        public ObjectTriggerEvent TriggerEvent;
        public ObjectTriggerAction TriggerAction;
    }
    /// <summary>
    /// Several entries may name the same object, and they are applied in list order, so an Enable
    /// followed by a Toggle leaves it inactive.
    /// </summary>
    public List<ObjectTriggerInstance> ObjectsToTrigger = new List<ObjectTriggerInstance>();

    // Functions

    public void OnTriggerEnter(Collider other)
    {
        // CompareTag checks only the other collider's own GameObject tag.
        if (other.CompareTag(TriggerOnTag))
        {
            Trigger(ObjectTriggerEvent.Enter);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(TriggerOnTag))
        {
            Trigger(ObjectTriggerEvent.Exit);
        }
    }

    private void Trigger(ObjectTriggerEvent triggerEvent)
    {
        // An empty list does nothing.
        for (int index = 0; index < ObjectsToTrigger.Count; ++index)
        {
            ObjectTriggerInstance objectTriggerInstance = ObjectsToTrigger[index];
            if (objectTriggerInstance.TriggerEvent == triggerEvent)
            {
                switch (objectTriggerInstance.TriggerAction)
                {
                    case ObjectTriggerAction.Enable:
                        objectTriggerInstance.Object.SetActive(true);
                        break;
                    case ObjectTriggerAction.Disable:
                        objectTriggerInstance.Object.SetActive(false);
                        break;
                    case ObjectTriggerAction.Toggle:
                        // Toggle reads activeSelf, the object's own flag, not whether a parent
                        // hides it.
                        objectTriggerInstance.Object.SetActive(!objectTriggerInstance.Object.activeSelf);
                        break;
                }
            }
        }
    }
}
