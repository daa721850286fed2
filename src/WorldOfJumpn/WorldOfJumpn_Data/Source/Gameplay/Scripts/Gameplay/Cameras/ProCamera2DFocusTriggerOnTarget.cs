/*
 * Declares an empty MonoBehaviour, used as the base of ProCamera2DFocusTriggerOnPlayer.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class ProCamera2DFocusTriggerOnTarget : MonoBehaviour
{
   
}
