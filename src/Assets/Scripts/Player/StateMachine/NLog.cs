namespace Weedle
{
    /// <summary>
    /// Writes the game's debug-level log lines to the console.
    /// </summary>
    public static class NLog
    {
        public static void Debug(string format, params object[] args)
        {
            UnityEngine.Debug.LogFormat(format, args);
        }
    }
}
