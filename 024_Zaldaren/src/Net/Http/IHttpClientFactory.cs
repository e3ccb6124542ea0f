/*
 * Creates an HTTP client wrapper for a proxy provider; timeout is optional and null by default.
 */
using System;
using Zaldaren.Configuration;

namespace Zaldaren.Net.Http
{
    public interface IHttpClientFactory
    {
        IHttpClientWrapper Create(IProxyProvider proxyProvider, TimeSpan? timeout = null);
    }
}
