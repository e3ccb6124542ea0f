/*
 * Sends GET requests to one fixed versioned URI through a supplied client and serializer. It
 * deserializes into a concrete type and exposes the result through an interface type. The
 * non-generic subclass sets both types to object.
 */
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal class JsonClient<TImplementation, TInterface> : IJsonClient<TInterface> where TImplementation : TInterface
    {
        private readonly IClient client;
        private readonly Zaldaren.IO.ISerializer serializer;
        private readonly VersionedUri uri;

        public byte ApiVersion => uri.ApiVersion;

        public JsonClient(IClient client, Zaldaren.IO.ISerializer serializer, VersionedUri uri)
        {
            this.client = client;
            this.serializer = serializer;
            this.uri = uri;
        }

        public virtual Task<IJsonResponse<TInterface>> GetAsync()
        {
            // Uses no query parameters and CancellationToken.None, so the caller cannot cancel
            // this request.
            return GetAsync(new Dictionary<string, string>(), CancellationToken.None);
        }

        protected async Task<IJsonResponse<TInterface>> GetAsync(IDictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            // The response is requested as TImplementation and then cast. The cast throws
            // InvalidCastException if the returned object does not also implement
            // IJsonResponse<TInterface>.
            return (IJsonResponse<TInterface>)await client.GetAsync<TImplementation>(uri, serializer, parameters, cancellationToken).ConfigureAwait(false);
        }
    }

    internal sealed class JsonClient : JsonClient<object, object>, IJsonClient, IJsonClient<object>
    {
        public JsonClient(IClient client, Zaldaren.IO.ISerializer serializer, VersionedUri uri) : base(client, serializer, uri)
        {
        }
    }
}
