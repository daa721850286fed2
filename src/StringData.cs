using UnityEngine;

[CreateAssetMenu]
public class StringData : ScriptableObject
{
    public string[] data;
}
