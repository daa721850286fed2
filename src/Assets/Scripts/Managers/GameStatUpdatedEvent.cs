public class GameStatUpdatedEvent : EventParams
{
	public EGameStats mGameStat;
}
