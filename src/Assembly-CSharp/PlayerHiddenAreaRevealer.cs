using UnityEngine;

public class PlayerHiddenAreaRevealer : MonoBehaviour
{
    public Collider TonicActiveTrigger;
}
