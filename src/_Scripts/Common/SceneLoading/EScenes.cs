/// <summary>
/// The game's scenes; ScenesInfo looks a scene's name up by the name of its value.
/// </summary>
public enum EScenes
{
	None,
	_LoadingScreen,
	_Bounce_Frontend_Splash
}
