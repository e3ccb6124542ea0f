using System.Net.Http;
using System.Net.Http.Handlers;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

// Re-raises progress with the request as its user state, so a transfer can pick out the
// events of its own request.
internal sealed class CloudManagerProgressMessageHandler : ProgressMessageHandler
{
    public CloudManagerProgressMessageHandler(HttpMessageHandler innerHandler)
        : base(innerHandler)
    {
    }

    protected override void OnHttpRequestProgress(HttpRequestMessage request, HttpProgressEventArgs e)
    {
        // UserState is replaced with the request, which ReportProgress compares against to find
        // its own events.
        base.OnHttpRequestProgress(request, new HttpProgressEventArgs(e.ProgressPercentage, request, e.BytesTransferred, e.TotalBytes));
    }

    protected override void OnHttpResponseProgress(HttpRequestMessage request, HttpProgressEventArgs e)
    {
        base.OnHttpResponseProgress(request, new HttpProgressEventArgs(e.ProgressPercentage, request, e.BytesTransferred, e.TotalBytes));
    }
}
