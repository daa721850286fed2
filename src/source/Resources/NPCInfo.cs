/*
 * Asset describing one NPC: character index, localised name and description, interaction stat and
 * sound event.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NPCInfo")]
public class NPCInfo : ScriptableObject
{
    public ECharacters NPCIndex;
    public LocalisedTextObject NPCName;
    public LocalisedTextObject NPCDescription;
    public EGameStats NPCInteractionStat;
    public AK.Wwise.Event AKNPCSoundEffect;
}
