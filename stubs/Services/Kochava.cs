// A plain stand-in of the Kochava analytics tracker: events are only logged.
using UnityEngine;

public static class Kochava
{
    public static class Tracker
    {
        public static void SendEvent(string eventName) { Debug.Log("Kochava event: " + eventName); }
    }
}
