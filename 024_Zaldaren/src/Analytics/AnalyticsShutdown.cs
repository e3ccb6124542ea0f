namespace Zaldaren.Analytics;

/// <summary>
/// Disposes the analytics provider when the application stops: the provider is registered as
/// externally owned, and disposing it sends the events still queued.
/// </summary>
internal sealed class AnalyticsShutdown : IAnalyticsShutdown
{
	private readonly IAnalyticsProvider analyticsProvider;

	public AnalyticsShutdown(IAnalyticsProvider analyticsProvider)
	{
		this.analyticsProvider = analyticsProvider;
	}

	public void Shutdown()
	{
		analyticsProvider.Dispose();
	}
}
