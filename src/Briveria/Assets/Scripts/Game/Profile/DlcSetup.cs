public static class DlcSetup
{
	public class Setup
	{
		public uint steamDepotId;
	}

	public static readonly Setup[] data = new Setup[0];
}
