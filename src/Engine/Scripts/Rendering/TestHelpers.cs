/// <summary>
/// Holds a process-wide flag that any code can set and read for tests.
/// </summary>
public class TestHelpers
{
    public static bool TestsRunning { get; set; }
}
