/*
 * Extends IAnalytics with event tracking. BeginTrack returns a state object to pass back to
 * EndTrack, and eventData is optional on all three methods.
 */
using System.Collections.Generic;

namespace Zaldaren.Model;

public interface ILegacyAnalytics : IAnalytics
{
    void Track(string eventName, IDictionary<string, object> eventData = null);

    object BeginTrack(string eventName, IDictionary<string, object> eventData = null);

    void EndTrack(object state, IDictionary<string, object> eventData = null);
}
