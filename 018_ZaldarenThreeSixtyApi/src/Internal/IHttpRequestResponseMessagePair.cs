/*
 * Carries a request with its response behind IDisposable, so the holder disposes it when done.
 */
using System;
using System.Net.Http;
using Zaldaren.Doubles.Net.Http;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IHttpRequestResponseMessagePair : IDisposable
    {
        IHttpRequestMessage Request { get; }
        IHttpResponseMessage Response { get; }
    }
}
