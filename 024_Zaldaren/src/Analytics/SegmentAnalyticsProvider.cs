using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Zaldaren.Analytics;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Utility;
using Serilog;
using Segment;
using Segment.Model;

namespace Zaldaren.Analytics;

internal sealed class SegmentAnalyticsProvider
	: IAnalyticsProvider, IDisposable
{
	private const string DummyApiKey = "API_KEY_PROVIDED_BY_PROXY";

	private bool initialized;
	private readonly ConcurrentQueue<(string EventName, IDictionary<string, object> EventData, IDictionary<string, object> ContextData, DateTime EnqueuedAtUtc)>
		queuedMessages;
	private readonly IIdentification identification;
	private readonly IPrivacySetting privacySetting;
	private readonly IDisposable networkEnvironmentSettingsSubscription;
	private readonly SemaphoreSlim semaphore;

	private bool ShouldTrack => !privacySetting.OptedOut;

	public SegmentAnalyticsProvider(IIdentification identification,
		IPrivacySetting privacySetting, IObservable<IMetricsUri> networkEnvironmentSettingsObservable,
		IProxyProvider proxyProvider, ILogger logger)
	{
		this.identification = identification;
		this.privacySetting = privacySetting;
		this.queuedMessages = new();
		var config = new Segment.Config();

		//dummy write key, as we will always use a proxy
		config.SetAsync(true);
		Segment.Analytics.Initialize(DummyApiKey, config);
		semaphore = new SemaphoreSlim(1);

		networkEnvironmentSettingsSubscription = networkEnvironmentSettingsObservable.Subscribe(
			networkEnvironmentSettings =>
			{
				logger.Information("Setting analytics endpoint to {endpoint}",
					networkEnvironmentSettings.Metrics.AbsoluteUri);
				config.SetHost(networkEnvironmentSettings.Metrics.AbsoluteUri);

#if !DEBUG
				//do not use the proxy while debugging
				config.SetWebProxy(proxyProvider.GetProxy());
#endif

				initialized = true;
				ProcessQueuedMessages();
			});
	}

	public void Dispose()
	{
		ProcessQueuedMessages();
		Segment.Analytics.Client.Flush();
		Segment.Analytics.Dispose();
		networkEnvironmentSettingsSubscription.Dispose();
		semaphore.Dispose();
	}

	public void Track(string eventName, IDictionary<string, object> eventData = null,
		IDictionary<string, object> contextData = null)
	{
		if (!ShouldTrack && eventName != "privacy-option-changed")
		{
			//can still track the 'opt-in' field if user changes the privacy status
			return;
		}

		queuedMessages.Enqueue((eventName, eventData, contextData, DateTime.UtcNow));

		// This should not rely on the analytics queue eventually being flushed
		// while the user is still within the tool because Analytics
		// is disposed of when we exit (the queue is lost)
		ProcessQueuedMessages();
	}

	private static Segment.Model.Properties CreateProperties(IDictionary<string, object> eventData)
	{
		Segment.Model.Properties properties = new();
		if (eventData == null)
		{
			return properties;
		}

		foreach (KeyValuePair<string, object> trait in eventData.Where(trait => trait.Value != null))
		{
			properties.Add(trait.Key, trait.Value);
		}

		return properties;
	}

	private void ProcessQueuedMessages()
	{
		if (!initialized)
		{
			return;
		}

		if (!semaphore.Wait(TimeSpan.Zero))
		{
			return;
		}

		try
		{
			while (queuedMessages.TryDequeue(out (string eventName, IDictionary<string, object> eventData, IDictionary<string, object> contextData, DateTime enqueuedAtUtc) message))
			{
				Segment.Analytics.Client.Track(identification.UserId, message.eventName, CreateProperties(message.eventData),
					CreateOptions(message.contextData, message.enqueuedAtUtc));
			}
		}
		finally
		{
			semaphore.Release();
		}
	}

	private Options CreateOptions(IDictionary<string, object> contextData, DateTime enqueuedAtUtc)
	{
		var options = new Options().SetAnonymousId(identification.AnonymousId)
															 .SetTimestamp(enqueuedAtUtc);
		if (contextData == null)
		{
			return options;
		}

		Context context = options.Context;
		foreach (KeyValuePair<string, object> keyValuePair in contextData)
		{
			context.SetItem(keyValuePair.Key, keyValuePair.Value);
		}

		return options;
	}
}

internal sealed class StandardAnalytics : AnalyticsBase, IStandardAnalytics
{
	public StandardAnalytics(StandardsEnforcingAnalyticsProvider analyticsProvider, StandardAnalyticsEventData analyticsEventData,
		IErrorReporter errorReporter, ILogger logger) : base(analyticsProvider, analyticsEventData, errorReporter, logger)
	{
	}
}
