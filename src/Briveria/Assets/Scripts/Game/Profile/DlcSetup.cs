public static class DlcSetup
{
	public class Setup
	{
		public uint steamDepotId;
	}

	/// <summary>One setup per EDlc value, indexed by it.</summary>
	public static readonly Setup[] data = new Setup[] { new Setup() };
}
