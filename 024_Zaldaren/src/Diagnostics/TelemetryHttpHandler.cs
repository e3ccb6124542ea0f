using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;

namespace Zaldaren.Diagnostics;

/// <summary>
/// Sends the telemetry exporter's batches only while the user has not opted out and the
/// TelemetryForwarding feature is on; otherwise a batch is dropped and answered as accepted, so
/// the exporter does not retry it.
/// </summary>
internal sealed class TelemetryHttpHandler : DelegatingHandler
{
    private readonly IPrivacySetting privacy;
    private readonly IFeatureService featureService;
    private readonly Serilog.ILogger? diagnostics;

    public TelemetryHttpHandler(IPrivacySetting privacy, IFeatureService featureService, HttpMessageHandler transport, Serilog.ILogger? diagnostics)
        : base(transport)
    {
        this.privacy = privacy;
        this.featureService = featureService;
        this.diagnostics = diagnostics;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (privacy.OptedOut || !featureService.IsAvailable(Features.TelemetryForwarding))
        {
            return new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = request };
        }

        var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            diagnostics?.Warning("Telemetry export to {Endpoint} answered {StatusCode}", request.RequestUri, (int)response.StatusCode);
        }

        return response;
    }
}
