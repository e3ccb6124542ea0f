/*
 * Adds a header to either System.Net.Http request headers or a WebHeaderCollection, so both client
 * APIs can share one user agent.
 */
using System.Net;
using System.Net.Http.Headers;

namespace Zaldaren.Net.Http;

public interface IUserAgent
{
    string HeaderKey { get; }
    void AddHeader(HttpRequestHeaders headers);
    void AddHeader(WebHeaderCollection headers);
}
