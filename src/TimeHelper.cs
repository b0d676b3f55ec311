using System;
using System.Collections;
using UnityEngine;
using IxdeZo;

/// <summary>
/// Time conversions for server timestamps, and delayed calls.
/// </summary>
public class TimeHelper
{
    /// <summary>
    /// The server sends Unix time in seconds; the result is local time.
    /// </summary>
    public static DateTime TimeStampToDateTime(string timeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(timeStamp)).LocalDateTime;
    }

    /// <summary>
    /// Calls action after delay seconds of game time, on the GameManager's coroutines.
    /// </summary>
    public static void StartDelayAction(Action action, float delay)
    {
        MonoSingleton<GameManager>.Instance.StartCoroutine(DelayAction(action, delay));
    }

    static IEnumerator DelayAction(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
