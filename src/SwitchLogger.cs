/*
 * A static wrapper that passes a message on to Unity's Debug.Log.
 */
using UnityEngine;

public static class SwitchLogger {
    public static void Log (string message) {
        Debug.Log(message);
    }
}
