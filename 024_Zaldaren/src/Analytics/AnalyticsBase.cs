using System;
using System.Collections.Generic;
using Zaldaren.Model;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.Analytics;

/// <summary>
/// Adds the shared event and context data to each tracked event and hands it to the provider. A
/// failure to track is logged and reported silently; it never reaches the caller.
/// </summary>
internal abstract class AnalyticsBase
{
	private readonly IAnalyticsProvider analyticsProvider;
	private readonly IAnalyticsEventData analyticsEventData;
	private readonly IErrorReporter errorReporter;
	private readonly ILogger logger;

	protected AnalyticsBase(IAnalyticsProvider analyticsProvider, IAnalyticsEventData analyticsEventData,
		IErrorReporter errorReporter, ILogger logger)
	{
		this.analyticsProvider = analyticsProvider;
		this.analyticsEventData = analyticsEventData;
		this.errorReporter = errorReporter;
		this.logger = logger;
	}

	public void Track(string eventName, IDictionary<string, object> eventData = null)
	{
		try
		{
			analyticsProvider.Track(eventName, analyticsEventData.Append(eventData), analyticsEventData.GetContextData());
		}
		catch (Exception exception)
		{
			logger.Error(exception, "Error tracking analytics event {EventName}", eventName);
			errorReporter.SendSilentlyAsync(exception).Forget();
		}
	}
}
