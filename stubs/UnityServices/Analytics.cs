// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics): records each custom event it receives and logs it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        // Host-facing: the events received, in order.
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
            string text = "Analytics event: " + customEventName;
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                    text += " " + pair.Key + "=" + pair.Value;
            }
            Debug.Log(text);
            // Gives Ok for any event, unlike Unity Analytics, which can refuse an event with too
            // many parameters.
            return AnalyticsResult.Ok;
        }
    }
}
