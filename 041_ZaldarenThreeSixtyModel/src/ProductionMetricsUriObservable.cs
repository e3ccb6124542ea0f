using System;
using System.Reactive.Linq;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// This allows the <see cref="AnalyticsTracker"/> to have a configurable metrics server depending on the network environment.
/// </summary>
public sealed class ProductionMetricsUriObservable : IObservable<IMetricsUri>
{
    private readonly IObservable<IMetricsUri> productionMetricsUriObservable;

    public ProductionMetricsUriObservable()
    {
        // Emits one fixed metrics URI and never completes, so subscribers keep that value and get
        // no completion.
        productionMetricsUriObservable = Observable.Never<IMetricsUri>()
            .StartWith(new NetworkEnvironment { Metrics = new Uri("https://metrics.vendor.example/v1/import") });
    }
    
    public IDisposable Subscribe(IObserver<IMetricsUri> observer)
    {
        return productionMetricsUriObservable.Subscribe(observer);
    }
}
