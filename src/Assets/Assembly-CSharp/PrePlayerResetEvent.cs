/*
 * Empty payload whose type alone keys PlayerReset's pre-reset dispatch.
 */
using UnityEngine;

public class PrePlayerResetEvent : EventParams
{

}
