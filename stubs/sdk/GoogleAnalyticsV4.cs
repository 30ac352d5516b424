// Stand-in for the Google Analytics v4 plug-in's tracker component: each call only writes a log line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title) { Debug.Log("[GoogleAnalytics] screen " + title); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("[GoogleAnalytics] event " + eventCategory + "/" + eventAction + "/" + eventLabel + " " + value);
    }

    public void LogItem(string transId, string name, string sku, string category, double price, long quantity)
    {
        // Name and category are ignored here; the real tracker sends them with the item.
        Debug.Log("[GoogleAnalytics] item " + transId + " " + sku + " " + price + " x" + quantity);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Debug.Log("[GoogleAnalytics] timing " + timingCategory + " " + timingInterval + " " + timingName + " " + timingLabel);
    }
}
