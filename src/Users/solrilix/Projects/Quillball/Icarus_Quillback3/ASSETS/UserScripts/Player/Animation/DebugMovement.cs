/*
 * Declares two empty debug-movement event types and an empty DebugMovement component.
 */
using Rewired;
using UnityEngine;
using UnityEngine.Events;


public class DebugMovementEntered : EventParams
{
}

public class DebugMovementExited : EventParams
{
}


public class DebugMovement : MonoBehaviour 
{

}
