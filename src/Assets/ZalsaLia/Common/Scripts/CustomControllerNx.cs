/*
 * Declares a singleton component that adds no members of its own.
 */
using Rewired;
using UnityEngine;

public class CustomControllerNx : MonoBehaviourSingleton<CustomControllerNx>
{
}
