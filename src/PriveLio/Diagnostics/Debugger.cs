using UnityEngine;

namespace PriveLio.Diagnostics
{
    public static class Debugger
    {
        /// <summary>Logs an error when the condition is false; play goes on either way.</summary>
        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Debug.LogError(message);
            }
        }
    }
}
