using Zaldaren.Analytics;
using Zaldaren.Configuration;
using System.Reactive.Subjects;
using Serilog;

namespace Zaldaren.Watchdog;

/// <summary>
/// Shared delivery of Storyline's latest analytics endpoint. It emits nothing until the launcher validates
/// an update; the standard sender therefore keeps analytics queued at launch.
/// </summary>
internal sealed class WatchdogMetricsUriObservable : IObservable<IMetricsUri>, IDisposable
{
    private readonly ILogger logger;
    /// <summary>
    /// A buffer of one replays only the newest endpoint to late subscribers, so a sender created
    /// after an update still gets it.
    /// </summary>
    private readonly ReplaySubject<IMetricsUri> metricsUriSubject = new(1);

    public WatchdogMetricsUriObservable(ILogger logger)
    {
        this.logger = logger;
    }

    public void Dispose() => metricsUriSubject.Dispose();

    public IDisposable Subscribe(IObserver<IMetricsUri> observer) => metricsUriSubject.Subscribe(observer);

    public void Update(string? metricsUri)
    {
        // Null, empty and relative values are all rejected, and the last valid endpoint stays in
        // effect.
        if (!Uri.TryCreate(metricsUri, UriKind.Absolute, out var uri))
        {
            logger.Warning("Storyline reported no analytics endpoint; watchdog analytics will remain queued");
            return;
        }

        logger.Information("Sending watchdog analytics to Storyline's endpoint {MetricsUri}", uri);
        metricsUriSubject.OnNext(MetricsUriFactory.For(uri));
    }
}
