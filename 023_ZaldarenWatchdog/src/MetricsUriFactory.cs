using Zaldaren.Configuration;

namespace Zaldaren.Watchdog;

/// <summary>
/// Wraps an analytics endpoint reported by Storyline as the <see cref="IMetricsUri"/> the analytics
/// sender subscribes to.
/// </summary>
internal static class MetricsUriFactory
{
    public static IMetricsUri For(Uri metrics) => new MetricsUri(metrics);

    private sealed record MetricsUri(Uri Metrics) : IMetricsUri;
}
