using UnityEngine;

///<summary>
/// Inform the player that they are in shallow water
///</summary>
public class ShallowWater : MonoBehaviour
{
}
