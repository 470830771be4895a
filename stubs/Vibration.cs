// Stand-in for the vibration plug-in, a device: it only logs the vibration.
using UnityEngine;

public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        Debug.Log("Vibration: " + milliseconds + " ms");
    }
}
