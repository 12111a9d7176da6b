// A plain stand-in for the Google Analytics plugin, not the plugin: it sends nothing, but records and
// prints each hit in the engine stand-in's log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession() => Engine.Log("analytics: session");
    public void LogScreen(string title) => Engine.Log("analytics: screen " + title);
    public void LogEvent(EventHitBuilder hit) =>
        Engine.Log("analytics: event " + hit.category + "/" + hit.action + "/" + hit.label + "/" + hit.value);
}

public class EventHitBuilder
{
    internal string category, action, label;
    internal long value;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
}
