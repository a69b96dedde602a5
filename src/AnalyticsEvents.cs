using UnityEngine;

/// <summary>
/// Analytics hooks. There is no analytics service here, so each event is only logged.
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
