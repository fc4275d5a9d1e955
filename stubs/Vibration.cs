// Stand-in for the phone's vibrator plug-in: each call is logged and counted.
public static class Vibration
{
    public static int count;

    public static void Vibrate(long milliseconds)
    {
        count++;
        UnityEngine.Debug.Log("[vibrator] " + milliseconds + " ms");
    }
}
