/*
 * Keeps a current upload-settings snapshot that is rebuilt whenever the network environment,
 * feature flags, privacy opt-out or privacy options change. Every source leads into Refresh, which
 * builds the snapshot under stateLock and raises Changed only when the value differs. Only the
 * environment source stores state (useStage); the others just trigger a rebuild.
 */
using System;
using System.Reactive.Linq;
using Zaldaren.Configuration;
using Zaldaren.UserSettings;
using Microsoft.Extensions.Options;

namespace Zaldaren.WatchdogClient;

internal sealed class WatchdogUploadSettingsProvider : IWatchdogUploadSettingsProvider, IDisposable
{
    private readonly object stateLock = new();

    private readonly IFeatureFlagService featureFlagService;

    private readonly IPrivacySetting privacySetting;

    private readonly IDisposable environmentSubscription;

    private readonly IDisposable? privacySubscription;

    /// <summary>
    /// Null until the constructor's Refresh runs, and non-null from then on.
    /// </summary>
    private WatchdogUploadSettings settings;

    private bool useStage;

    private bool isDisposed;

    public WatchdogUploadSettingsProvider(
        IObservable<INetworkEnvironment> environmentObservable,
        IFeatureFlagService featureFlagService,
        IPrivacySetting privacySetting,
        IOptionsMonitor<PrivacySettings>? privacySettings = null)
    {
        this.featureFlagService = featureFlagService;
        this.privacySetting = privacySetting;

        featureFlagService.FlagsChanged += OnFlagsChanged;
        privacySetting.Changed += OnPrivacyChanged;
        privacySubscription = privacySettings?.OnChange((_, _) => Refresh());
        environmentSubscription = environmentObservable.Subscribe(UpdateEnvironment);
        // Runs after all subscriptions exist, so Settings is populated even if no source has
        // emitted yet.
        Refresh();
    }

    public event EventHandler? Changed;

    public WatchdogUploadSettings Settings
    {
        get
        {
            lock (stateLock)
            {
                return settings;
            }
        }
    }

    public void Dispose()
    {
        lock (stateLock)
        {
            if (isDisposed)
                return;

            // Only the flag is set under the lock, and unsubscribing happens outside it. Refresh
            // checks this flag, so late callbacks stop updating the snapshot or raising Changed.
            isDisposed = true;
        }

        environmentSubscription.Dispose();
        privacySubscription?.Dispose();
        featureFlagService.FlagsChanged -= OnFlagsChanged;
        privacySetting.Changed -= OnPrivacyChanged;
    }

    private void OnFlagsChanged(object? sender, EventArgs eventArgs) => Refresh();

    private void OnPrivacyChanged(object? sender, EventArgs eventArgs) => Refresh();

    private void UpdateEnvironment(INetworkEnvironment environment)
    {
        lock (stateLock)
        {
            // A null environment counts as not using stage.
            useStage = environment?.UseStage ?? false;
        }

        Refresh();
    }

    private void Refresh()
    {
        lock (stateLock)
        {
            if (isDisposed)
                return;

            var next = new WatchdogUploadSettings
            {
                UseStage = useStage,
                IsEnabled = !privacySetting.OptedOut && Features.CrashDumpUpload.IsAvailable()
            };

            // Records compare by value, so an identical rebuild is dropped. The first call
            // compares against null and always stores the result.
            if (Equals(settings, next))
                return;

            settings = next;
        }

        // Raised after the lock is released, so handlers run without holding stateLock.
        Changed?.Invoke(this, EventArgs.Empty);
    }
}
