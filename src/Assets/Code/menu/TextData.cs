using System;
using UnityEngine;

/// <summary>
/// A list of localised text lines (a conversation, a menu's strings): each line points at a string of the
/// current language's table in TextManager, and may name the actor saying it and carry bubble commands.
/// </summary>
[CreateAssetMenu(fileName = "TextData", menuName = "Text/TextData")]
public class TextData : ScriptableObject
{
    [Serializable]
    public class Item
    {
        public int index;
        public string actor = string.Empty;
        public string commands = string.Empty;
    }

    public Item[] data = new Item[0];
}
