using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;
using Serilog;

namespace Zaldaren.Analytics;

/// <summary>
/// The older analytics interface over the same provider and shared event data: a plain event, or
/// one begun and ended, tracked at its end with the data given at both ends.
/// </summary>
internal sealed class LegacyAnalytics : AnalyticsBase, ILegacyAnalytics
{
	public LegacyAnalytics(IAnalyticsProvider analyticsProvider, StandardAnalyticsEventData analyticsEventData,
		IErrorReporter errorReporter, ILogger logger) : base(analyticsProvider, analyticsEventData, errorReporter, logger)
	{
	}

	public object BeginTrack(string eventName, IDictionary<string, object> eventData = null)
	{
		return new BegunEvent(eventName, eventData);
	}

	public void EndTrack(object state, IDictionary<string, object> eventData = null)
	{
		var begun = (BegunEvent)state;
		var data = (begun.EventData ?? new Dictionary<string, object>())
			.Concat(eventData ?? new Dictionary<string, object>())
			.GroupBy(pair => pair.Key)
			.ToDictionary(group => group.Key, group => group.Last().Value);
		Track(begun.EventName, data);
	}

	private sealed class BegunEvent(string eventName, IDictionary<string, object> eventData)
	{
		public string EventName { get; } = eventName;

		public IDictionary<string, object> EventData { get; } = eventData;
	}
}
