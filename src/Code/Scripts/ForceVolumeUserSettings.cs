using UnityEngine;

public class ForceVolumeUserSettings : MonoBehaviour
{
    public bool IsAffectedByForce = true;
}
