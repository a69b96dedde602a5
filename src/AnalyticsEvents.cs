// Stand-in for an analytics service, not the service: each event is only logged.
using UnityEngine;

/// <summary>
/// Analytics hooks, called when a level starts and when it is won.
/// </summary>
public static class AnalyticsEvents
{
    public static void LevelStart(int levelIndex)
    {
        Debug.Log("Analytics: level start " + levelIndex);
    }

    public static void LevelComplete(int levelIndex)
    {
        Debug.Log("Analytics: level complete " + levelIndex);
    }
}
