using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Zaldaren.Doubles.Net.Http;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// A learning record store reached over HTTP with basic authentication.
/// </summary>
internal sealed class RemoteLrs : IDisposable
{
    private readonly IHttpClient httpClient;
    private readonly string endpoint;
    private readonly string authorization;

    public RemoteLrs(IHttpClient httpClient, string endpoint, string username, string password)
    {
        this.httpClient = httpClient;
        this.endpoint = endpoint.EndsWith("/", StringComparison.Ordinal) ? endpoint : endpoint + "/";
        authorization = Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
    }

    public TCAPIVersion Version { get; set; } = TCAPIVersion.Latest();

    /// <summary>GETs the statements the query selects.</summary>
    public StatementsResultLrsResponse QueryStatements(StatementsQuery query)
    {
        var parameters = query.ToParameterMap();
        var uri = endpoint + "statements" + (parameters.Count == 0
            ? string.Empty
            : "?" + string.Join("&", parameters.Select(pair => pair.Key + "=" + Uri.EscapeDataString(pair.Value))));

        using var request = new HttpRequestMessage(HttpMethod.Get, uri);
        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", authorization);
        request.Headers.Add("X-Experience-API-Version", Version.ToString());

        using var response = httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, CancellationToken.None)
            .GetAwaiter().GetResult();
        var content = response.Content?.ReadAsStringAsync().GetAwaiter().GetResult();
        return response.IsSuccessStatusCode
            ? new StatementsResultLrsResponse { Success = true, Content = content }
            : new StatementsResultLrsResponse { Success = false, ErrMsg = content };
    }

    public void Dispose() => httpClient.Dispose();
}
