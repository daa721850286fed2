public class TurnQueenBOffHivoryTowers : EventParams
{
	public bool TurnOff;
}
