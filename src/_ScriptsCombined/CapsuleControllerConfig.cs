using UnityEngine;

[CreateAssetMenu(fileName = "CapsuleControllerConfig", menuName = "Player/CapsuleControllerConfig")]
public class CapsuleControllerConfig : ScriptableObject
{
    public float Radius = 0.5f;
    public float Height = 2f;
    public Vector3 Center = Vector3.zero;
}
