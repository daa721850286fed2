/*
 * Editor-creatable asset holding one force proportion, shown as a 0–1 slider.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AddForceBehaviour", menuName = "ForceVolumes/AddForceBehaviour")]
public class AddForceBehaviour : ScriptableObject
{
    [Range(0.0f, 1.0f)]
    public float MinForceProportion = 0.5f;
}
