// Stand-in for Stan's Assets Google Analytics (SA.Analytics.Google.Manager and its Client):
// nothing is sent, each hit is logged.
using UnityEngine;

namespace SA.Analytics.Google
{
    public class Client
    {
        public void SendScreenHit(string screenName)
        {
            Debug.Log("Analytics screen " + screenName);
        }

        public void SendEventHit(string category, string action, string label = null, int value = -1, bool interactionHit = true)
        {
            Debug.Log("Analytics event " + category + " " + action + " " + label + " " + value);
        }
    }

    public static class Manager
    {
        public static readonly Client Client = new Client();

        public static void StartTracking()
        {
            Debug.Log("Analytics: tracking started");
        }
    }
}
