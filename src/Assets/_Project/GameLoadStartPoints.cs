/*
 * Holds an asset array that pairs each scene value with a transform name and an FSM name.
 */
using UnityEngine;

[System.Serializable] public class GameLoadStartPoint
{
	public EScenes Scene;
	public string TransformName;
	public string FSMName;
}

public class GameLoadStartPoints : ScriptableObject
{
	public GameLoadStartPoint[] StartPoints;
}
