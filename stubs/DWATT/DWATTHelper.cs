// Stand-in for the analytics service wrapper: records and prints each event.
using System.Collections.Generic;
using UnityEngine;

public static class DWATTHelper
{
    public static readonly List<string> events = new List<string>();

    public static void logEvent(string name, params object[] values)
    {
        Record(name + ": " + string.Join(", ", values));
    }

    public static void startStageEvent(string stage)
    {
        Record("StartStage: " + stage);
    }

    public static void endStageEvent(bool success, int starCount)
    {
        Record("EndStage: " + success + ", " + starCount);
    }

    private static void Record(string text)
    {
        events.Add(text);
        Debug.Log("DWATT " + text);
    }
}
