using System.Collections.Generic;

namespace Zaldaren.Analytics;

/// <summary>
/// The provider the standard analytics track through: it passes each event on to the provider it
/// wraps, which stays owned by the container (AnalyticsShutdown disposes it).
/// </summary>
internal sealed class StandardsEnforcingAnalyticsProvider : IAnalyticsProvider
{
	private readonly IAnalyticsProvider analyticsProvider;

	public StandardsEnforcingAnalyticsProvider(IAnalyticsProvider analyticsProvider)
	{
		this.analyticsProvider = analyticsProvider;
	}

	public void Track(string eventName, IDictionary<string, object> eventData = null,
		IDictionary<string, object> contextData = null)
	{
		analyticsProvider.Track(eventName, eventData, contextData);
	}

	public void Dispose()
	{
	}
}
