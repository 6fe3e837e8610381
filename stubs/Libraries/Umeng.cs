// Stand-in for the Umeng analytics service: prints each event.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>
        /// The app key goes unused here, unlike in the Umeng SDK.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("Umeng: session started, channel " + channelId); }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { Debug.Log("Umeng: start level " + level); }
        public static void FinishLevel(string level) { Debug.Log("Umeng: finish level " + level); }
        public static void FailLevel(string level) { Debug.Log("Umeng: fail level " + level); }
        public static void Buy(string item, int amount, double price) { Debug.Log("Umeng: buy " + item + " x" + amount + " for " + price); }
    }
}
