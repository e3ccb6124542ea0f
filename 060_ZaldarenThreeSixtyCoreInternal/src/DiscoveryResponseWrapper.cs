/*
 * Adapts IdentityModel's DiscoveryDocumentResponse to IDiscoveryResponse by copying its token
 * endpoint, raw JSON, error flag and exception. The second constructor rebuilds a response from
 * stored raw JSON. It wraps that JSON in a synthetic 200 OK HTTP response and lets
 * ProtocolResponse parse it under a DiscoveryPolicy, so cached documents go through the same
 * policy handling as fetched ones.
 */
using System.Collections.Generic;
using Zaldaren.Configuration;
using IdentityModel.Client;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class DiscoveryResponseWrapper : IDiscoveryResponse
    {
        public string TokenEndpoint { get; }
        public string Raw { get; }
        public bool IsError { get; }
        public System.Exception Exception { get; }

        public DiscoveryResponseWrapper(DiscoveryDocumentResponse discoveryResponse)
        {
            TokenEndpoint = discoveryResponse.TokenEndpoint;
            Raw = discoveryResponse.Raw;
            IsError = discoveryResponse.IsError;
            Exception = discoveryResponse.Exception;
        }

        /// <summary>
        /// A non-null authority argument wins; passing null falls back to oidcConfig.Authority.
        /// </summary>
        public DiscoveryResponseWrapper(string rawJson, IOidcConfig oidcConfig, string authority = null) : this(
            FromRaw(
                rawJson,
                new DiscoveryPolicy
                {
                    Authority = authority ?? oidcConfig.Authority,
                    AdditionalEndpointBaseAddresses = (ICollection<string>)oidcConfig.AdditionalEndpointAddresses
                }))
        {
        }

        /// <summary>
        /// A discovery document read back from its raw JSON, checked against the policy as a
        /// fetched one is.
        /// </summary>
        private static DiscoveryDocumentResponse FromRaw(string rawJson, DiscoveryPolicy policy)
        {
            var response = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new System.Net.Http.StringContent(rawJson)
            };
            // The parse is awaited synchronously because a constructor chain cannot await.
            return ProtocolResponse.FromHttpResponseAsync<DiscoveryDocumentResponse>(response, policy).GetAwaiter().GetResult();
        }
    }
}
