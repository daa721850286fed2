/// <summary>
/// A singleton that carries the next level's LevelState, which starts at State1, and its WorldData.
/// </summary>
public class SceneStartParameters : SceneStartParametersBase<SceneStartParameters>
{
	private LevelState mLevelState = LevelState.State1;

	// values for current level
	public LevelState LevelState
	{
		get { return mLevelState; }
		set { mLevelState = value; }
	}

	public WorldData WorldData { get; set; }
}
