/*
 * Interface with two members returning string-keyed property dictionaries, one built from
 * caller-supplied event data.
 */
using System.Collections.Generic;

namespace Zaldaren.Analytics;

internal interface IAnalyticsEventData
{
    IDictionary<string, object> Append(IDictionary<string, object> customEventData);

    IDictionary<string, object> GetContextData();
}
