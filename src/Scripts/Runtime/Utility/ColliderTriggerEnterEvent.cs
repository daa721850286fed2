using UnityEngine;

public class ColliderTriggerEnterEvent : EventParams
{
    public GameObject Sender;
    public Collider Collider;
}
