/*
 * Internal disposable client that adds a POST of a body through a supplied serializer and HTTP
 * client factory, returning typed JSON.
 */
using Zaldaren.IO;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IAuthenticatedClient : IClient, IDisposable
    {
        Task<IJsonResponse<T>> PostAsync<T> (Uri uri, object body, ISerializer serializer, IHttpClientFactory httpClientFactory, CancellationToken cancellationToken);
    }
}
