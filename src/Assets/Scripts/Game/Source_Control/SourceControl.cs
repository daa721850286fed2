/// <summary>
/// Singleton holding a version number and a name that defaults to NoVersionFound.
/// </summary>
public class SourceControl : Singleton<SourceControl>
{
	private const string mVersionNameNotFound = "NoVersionFound";

	public int VersionNumber;

	public string VersionName = "NoVersionFound";
}
