using TMPro;
using UnityEngine;

[CreateAssetMenu]
public class ButtonMapper : ScriptableObject
{
    [System.Serializable]
    public class Mapping
    {
        public string elementName;
        public int spriteIndex;
        public string spriteName;
    }

    [System.Serializable]
    public class Controller
    {
        public enum Type
        {
            Keyboard,
            Controller
        }

        public Type type;
        public TMP_SpriteAsset spriteAsset;
        public Mapping[] mappings;
    }

    public Controller[] controller;
}
