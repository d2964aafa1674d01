// Stand-in for the Unity Analytics service: each event is recorded for the host and logged,
// and nothing is sent anywhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, InvalidData }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Dictionary<string, object> copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Host.AnalyticsEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, copy));
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in copy)
            {
                parts.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", parts) + "}");
            return AnalyticsResult.Ok;
        }
    }

    /// <summary>Sends its configured event when triggered.</summary>
    public class AnalyticsTracker : MonoBehaviour
    {
        public string eventName = "";

        public void TriggerEvent()
        {
            Analytics.CustomEvent(eventName);
        }
    }
}
