/*
 * Compares the local clock with a time string returned by a remote endpoint. The host is chosen
 * from the latest stage flag pushed by the environment observable. The class owns its HTTP client
 * and that subscription and releases both in Dispose.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class ClockSkewChecker : IClockSkewChecker, IDisposable
{
    private const string EndpointFormat = "https://api.learning-{0}.example/id/v1/time";

    private static readonly TimeSpan MaxAllowedSkew = TimeSpan.FromMinutes(30);

    private readonly IDisposable networkEnvironmentSubscription;
    private readonly IHttpClient client;
    /// <summary>
    /// False until the observable first emits, so earlier checks use the non-stage host.
    /// </summary>
    private bool useStageEnvironment;

    public ClockSkewChecker(
        IHttpClientFactory httpClientFactory,
        IObservable<INetworkEnvironment> networkEnvironmentSettingsObservable)
    {
        client = httpClientFactory.Create();
        networkEnvironmentSubscription =
            networkEnvironmentSettingsObservable.Subscribe(networkConfig =>
                 {
                     useStageEnvironment = networkConfig.UseStage;
                 });
    }

    public void Dispose()
    {
        client.Dispose();
        networkEnvironmentSubscription.Dispose();
    }

    public async Task<ClockSkewResult> CheckAsync()
    {
        try
        {
            var response = await client
                                 .GetAsync(new Uri(
                                               string.Format(EndpointFormat, useStageEnvironment ? "zone" : "com")))
                                 .ConfigureAwait(false);
            // A non-success status gives Unknown. HttpRequestException and FormatException also
            // map to Unknown, while other exception types propagate to the caller.
            if (!response.IsSuccessStatusCode)
            {
                return ClockSkewResult.Unknown;
            }

            var remoteDateTime =
                DateTimeOffset.Parse(
                    await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            // Duration drops the sign, so a local clock 45 minutes ahead or behind is ClockSkewed.
            // The comparison is strict, so a difference of exactly 30 minutes still counts as
            // accurate.
            return (DateTimeOffset.Now - remoteDateTime).Duration() > MaxAllowedSkew
                ? ClockSkewResult.ClockSkewed
                : ClockSkewResult.ClockAccurate;
        }
        catch (Exception exception) when (exception is HttpRequestException or FormatException)
        {
            return ClockSkewResult.Unknown;
        }
    }
}
