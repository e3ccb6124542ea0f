/*
 * Builds an IHttpClient from one request configuration, paired with the ProgressMessageHandler
 * that reports its transfer progress.
 */
using System;
using System.Net.Http;
using System.Net.Http.Handlers;
using Zaldaren.Doubles.Net.Http;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IHttpClientFactory
    {
        Tuple<IHttpClient, ProgressMessageHandler> Create(IRequestConfiguration requestConfiguration);
    }
}
