using System.Collections.Generic;

namespace Zaldaren.Model;

/// <summary>
/// Tracks events named in the analytics standard ("Dialog Shown", "CTA Clicked"); the event data
/// defaults to null, so an event may be tracked by its name alone.
/// </summary>
public interface IStandardAnalytics
{
    void Track(string eventName, IDictionary<string, object> eventData = null);
}
