/*
 * Empty asset whose instances act as dictionary keys identifying abilities by reference.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerAbilityID", menuName = "PlayerAbility/PlayerAbilityID")]
public class PlayerAbilityID : ScriptableObject
{
}
