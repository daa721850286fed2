/*
 * Asset of named emotions, each with a Wwise state set when a dialog line's commands contain
 * [name].
 */
using UnityEngine;


[CreateAssetMenu(fileName = "EmotionSetup.asset", menuName = "Briveria/Create Emotion Setup", order = 1000)]
public class EmotionSetup : ScriptableObject
{
    [System.Serializable]
    public class Info
    {
        public string name;
        public AK.Wwise.State wwiseState;
    }
    public Info[] data;
}
