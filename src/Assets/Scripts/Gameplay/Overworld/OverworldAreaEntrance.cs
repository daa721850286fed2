/*
 * Trigger volume that enters its overworld area whenever any collider enters it, with no filter on
 * what that collider is.
 */
using UnityEngine;

public class OverworldAreaEntrance : MonoBehaviour
{
    public OverworldAreaData OverworldArea;

    public void OnTriggerEnter(Collider other)
    {
        OverworldArea.EnterOverworldArea();
    }
}
