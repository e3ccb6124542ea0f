/*
 * Disposable contract for tracking a named event, with optional event and context dictionaries
 * that both default to null.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Analytics;

internal interface IAnalyticsProvider : IDisposable
{
    void Track(
        string eventName,
        IDictionary<string, object> eventData = null,
        IDictionary<string, object> contextData = null
    );
}
