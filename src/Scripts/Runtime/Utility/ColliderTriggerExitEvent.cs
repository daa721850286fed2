using UnityEngine;

public class ColliderTriggerExitEvent : EventParams
{
    public GameObject Sender;
    public Collider Collider;
}
