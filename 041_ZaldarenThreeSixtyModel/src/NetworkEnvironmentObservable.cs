/*
 * Publishes network environment settings to observers as two streams, one of the environment and
 * one of the metrics URI. Before Initialize runs, environment subscribers get a seed value built
 * from the settings source's UseStage flag. Initialize subscribes once to the manager's change
 * event and deserializes each string payload into NetworkEnvironment. For each change it reloads
 * the settings source and then pushes the same object to both subjects.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Model;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace Zaldaren.ThreeSixty.Model;

public sealed class NetworkEnvironmentObservable :
    IObservable<INetworkEnvironment>,
    IObservable<IMetricsUri>,
    IInitializable<INetworkEnvironmentManager>,
    IDisposable
{
    private readonly BehaviorSubject<INetworkEnvironment> networkEnvironmentSubject;
    private readonly ReplaySubject<IMetricsUri> metricsUriSubject;
    private readonly ISerializer serializer;
    private readonly INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource;
    private IDisposable networkEnvironmentSubscription;

    public NetworkEnvironmentObservable(ISerializer serializer, INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource)
    {
        this.serializer = serializer;
        this.networkEnvironmentSettingsSource = networkEnvironmentSettingsSource;
        // A BehaviorSubject needs a starting value, and this seed means environment subscribers
        // get a value at once, even before Initialize.
        this.networkEnvironmentSubject = new BehaviorSubject<INetworkEnvironment>(new InitialNetworkEnvironment(networkEnvironmentSettingsSource.UseStage));
        // Metrics subscribers get nothing until the first change event, after which the latest
        // value is replayed to each new subscriber.
        this.metricsUriSubject = new ReplaySubject<IMetricsUri>(bufferSize: 1);
    }

    public void Dispose()
    {
        this.networkEnvironmentSubject.Dispose();
        this.metricsUriSubject.Dispose();
        this.networkEnvironmentSubscription?.Dispose();
    }

    public void Initialize(INetworkEnvironmentManager networkEnvironmentManager)
    {
        // Initialize may only run once: the stored subscription doubles as the initialized marker,
        // and a second call throws.
        if (this.networkEnvironmentSubscription != null) throw new InvalidOperationException("NetworkEnvironmentObservable is already initialized.");

        this.networkEnvironmentSubscription = Observable
                                              .FromEventPattern<EventArgs<string>>(h => networkEnvironmentManager.NetworkEnvironmentChanged += h, h => networkEnvironmentManager.NetworkEnvironmentChanged -= h)
                                              .Select(eventArgs => this.serializer.Deserialize<NetworkEnvironment>(eventArgs.EventArgs.Value))
                                              .Subscribe(settings =>
                                              {
                                                  // The settings source is reloaded before publishing,
                                                  // so observers that read it while handling the new
                                                  // value see the updated state.
                                                  this.networkEnvironmentSettingsSource.Reload();

                                                  this.networkEnvironmentSubject.OnNext(settings);
                                                  this.metricsUriSubject.OnNext(settings);
                                              });

        // The reload is started without being awaited, so Initialize returns at once and any
        // failure is not seen here.
        networkEnvironmentManager.ReloadAsync().Forget();
    }

    public IDisposable Subscribe(IObserver<INetworkEnvironment> observer)
    {
        return this.networkEnvironmentSubject.Subscribe(observer);
    }

    public IDisposable Subscribe(IObserver<IMetricsUri> observer)
    {
        return this.metricsUriSubject.Subscribe(observer);
    }

    private sealed class InitialNetworkEnvironment : INetworkEnvironment
    {
        public InitialNetworkEnvironment(bool useStage)
        {
            UseStage = useStage;
        }

        public bool UseStage { get; }
    }
}
