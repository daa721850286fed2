/*
 * Asset holding one float, creatable from the Create menu and read by FloatReference.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FloatVariable.asset", menuName = "Briveria/Data/Float Variable", order = 1000)]
public class FloatVariable : ScriptableObject
{
    public float Value;
}
