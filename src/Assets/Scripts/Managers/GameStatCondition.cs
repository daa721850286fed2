using ParadoxNotion;

public struct GameStatCondition
{
	public EGameStats Stat;
	public CompareMethod ComparisonOperator;
	public int Value;
}
