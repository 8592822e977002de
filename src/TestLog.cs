/*
 * Forwards each message unchanged to Unity's console through Debug.Log.
 */
using UnityEngine;

public static class TestLog
{
    public static void Print(string message)
    {
        Debug.Log(message);
    }
}
