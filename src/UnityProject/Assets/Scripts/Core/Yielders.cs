/*
 * Hands out shared yield instructions so coroutines can reuse them instead of allocating new ones
 * on each yield.
 */
using UnityEngine;

public static class Yielders
{
    public static WaitForSeconds Seconds(float seconds)
    {
        // Lookup uses the exact float value, so 0.5f and 0.50001f get separate entries, and
        // entries are never removed.
        if (!secondsDictionary.ContainsKey(seconds))
        {
            secondsDictionary.Add(seconds, new WaitForSeconds(seconds));
        }

        return secondsDictionary[seconds];
    }

    public static WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();
    public static WaitForFixedUpdate FixedUpdate = new WaitForFixedUpdate();

    /// <summary>
    /// Static, so cached instances last for the whole run.
    /// </summary>
    private static System.Collections.Generic.Dictionary<float, WaitForSeconds> secondsDictionary = new System.Collections.Generic.Dictionary<float, WaitForSeconds>(10);
}
