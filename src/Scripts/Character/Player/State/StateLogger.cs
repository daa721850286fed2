/// <summary>
/// Writes a state's log lines to the console, each marked with the logging level it is written at.
/// </summary>
public class StateLogger
{
    public string LoggingLevelVerbose
    {
        get { return "Verbose"; }
    }

    public void LogWarning(string message, string loggingLevel)
    {
        UnityEngine.Debug.LogWarning("[" + loggingLevel + "] " + message);
    }
}
