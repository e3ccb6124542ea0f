using System.Collections.Generic;

namespace Zaldaren.Model;

/// <summary>
/// Records a named analytics event with its properties.
/// </summary>
public interface IAnalytics
{
    void Track(string eventName, IDictionary<string, object> eventData = null);
}
