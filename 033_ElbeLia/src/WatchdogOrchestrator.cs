/*
 * Starts watchdog monitoring on construction and keeps the watchdog client supplied with context.
 * Channel, identification and upload settings are sent at start, on every session change and
 * whenever upload settings change. A monitoring-started event is reported to analytics. Locking on
 * contextLock makes each send and the disposal flag check atomic, so no context is sent once
 * disposal has begun, and Dispose runs its cleanup only once.
 */
using System.Threading;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Reactive;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.WatchdogClient;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ElbeLia;

public sealed class WatchdogOrchestrator : IDisposable
{
    private readonly object contextLock = new();
    private readonly IWatchdogClient watchdogClient;
    private readonly IStandardAnalytics analytics;
    private readonly ISubscriptionChannelInformation channelInfo;
    private readonly IIdentification identification;
    private readonly IObservable<ISession> sessionObservable;
    private readonly ILogger logger;
    private readonly IWatchdogUploadSettingsProvider uploadSettingsProvider;
    private bool isDisposed;
    private IDisposable sessionSubscription;

    public WatchdogOrchestrator(
        IWatchdogClient watchdogClient,
        IStandardAnalytics analytics,
        ISubscriptionChannelInformation channelInfo,
        IIdentification identification,
        IObservable<ISession> sessionObservable,
        ILogger logger,
        IWatchdogUploadSettingsProvider uploadSettingsProvider)
    {
        this.watchdogClient = watchdogClient;
        this.analytics = analytics;
        this.channelInfo = channelInfo;
        this.identification = identification;
        this.sessionObservable = sessionObservable;
        this.logger = logger;
        this.uploadSettingsProvider = uploadSettingsProvider;

        this.watchdogClient.MonitoringStarted += OnMonitoringStarted;
        this.uploadSettingsProvider.Changed += OnUploadSettingsChanged;

        // Start is called last so both event handlers are already attached when the client starts.
        this.Start();
    }

    public void Dispose()
    {
        lock (contextLock)
        {
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;
        }

        // isDisposed is set only after any in-progress send releases the lock, so this cleanup
        // never overlaps a send.
        sessionSubscription?.Dispose();
        watchdogClient.MonitoringStarted -= OnMonitoringStarted;
        uploadSettingsProvider.Changed -= OnUploadSettingsChanged;
        watchdogClient.Dispose();
    }

    internal Task OnSessionChangedAsync(
        ISession session,
        CancellationToken cancellationToken)
    {
        // The session value itself is unused; any change simply resends the current context.
        this.SendContext();
        return Task.CompletedTask;
    }

    private void Start()
    {
        try
        {
            this.watchdogClient.Start();
            this.SendContext();
            // The session subscription is made last; if an earlier step throws, no subscription
            // exists.
            this.sessionSubscription = this.sessionObservable.SubscribeAsync(this.OnSessionChangedAsync);
        }
        catch (Exception ex)
        {
            // Failures are logged rather than rethrown, so construction still succeeds without
            // monitoring.
            this.logger.Warning(ex, "Failed to start watchdog monitoring");
        }
    }

    private void OnMonitoringStarted(object sender, EventArgs eventArgs) => this.analytics.Track("Watchdog Monitoring Started", null);

    private void OnUploadSettingsChanged(object sender, EventArgs eventArgs) => this.SendContext();

    private void SendContext()
    {
        lock (this.contextLock)
        {
            if (this.isDisposed)
            {
                return;
            }

            this.watchdogClient.SendContext(this.channelInfo, this.identification, this.uploadSettingsProvider.Settings);
        }
    }
}
