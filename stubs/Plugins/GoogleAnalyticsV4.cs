// Stands in for the Google Analytics v4 plug-in: each hit prints with its fields.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string bundleVersion;

    public void LogScreen(string title) { Debug.Log("GA hit: screen " + title + " (version " + bundleVersion + ")"); }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("GA hit: event category=" + builder.category + " action=" + builder.action
            + " label=" + builder.label + " value=" + builder.value);
    }
}

public class EventHitBuilder
{
    internal string category;
    internal string action;
    internal string label;
    internal long value;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }

    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }

    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }

    public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
}
