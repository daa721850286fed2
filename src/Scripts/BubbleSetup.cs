/*
 * Asset created from the editor menu that maps each named entry to left, right and center prefabs.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "BubbleSetup.asset", menuName = "Briveria/Create Bubble Setup", order = 1000)]
public class BubbleSetup : ScriptableObject
{
    [Serializable]
    public class Info
    {
        public string name;
        public GameObject left;
        public GameObject right;
        public GameObject center;
    }

    public Info[] data;
}
