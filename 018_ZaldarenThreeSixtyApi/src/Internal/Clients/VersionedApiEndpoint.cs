/*
 * Exposes one authenticated REST resource rooted at a single VersionedUri and maps object,
 * property and action calls onto HTTP verbs. Each path is built by appending segments to that
 * root, such as an object id, a property and a sub-id. GET calls pass the caller's version as an
 * If-None-Match header and return the full versioned response. POST, PATCH, PUT and DELETE return
 * only the response Value. Every body travels as pre-serialized JSON text, and a DummySerializer
 * leaves responses as raw strings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    sealed class VersionedApiEndpoint : IVersionedApiEndpoint
    {
        private readonly IAuthenticatedClient authenticatedClient;
        private readonly VersionedUri uri;
        /// <summary>
        /// A DummySerializer keeps request and response bodies as plain strings; callers pass in
        /// JSON already serialized inside ObjectContentJson.
        /// </summary>
        private readonly ISerializer serializer;
        
        /// <summary>
        /// Mirrors the API version carried by the root URI given to the constructor.
        /// </summary>
        public byte ApiVersion => uri.ApiVersion;

        public VersionedApiEndpoint(IAuthenticatedClient authenticatedClient, VersionedUri uri)
        {
            this.authenticatedClient = authenticatedClient;
            this.uri = uri;
            serializer = new DummySerializer();
        }

        /// <summary>
        /// The unversioned GET from the base interface is not offered; callers must use an overload
        /// that takes a version, and this one throws NotSupportedException.
        /// </summary>
        public Task<IJsonResponse<string>> GetAsync() =>
            throw new NotSupportedException();

        /// <summary>
        /// With no query parameters, an empty dictionary is passed down rather than null.
        /// </summary>
        public Task<IVersionedJsonResponse<string>> GetAsync(string version, CancellationToken? cancellationToken = null) =>
            DoGetAsync(version, uri, new Dictionary<string, string>(), cancellationToken);

        public Task<IVersionedJsonResponse<string>> GetAsync(string version, IDictionary<string, string> parameters, CancellationToken? cancellationToken = null) =>
            DoGetAsync(version, uri, parameters, cancellationToken);

        public Task<IVersionedJsonResponse<string>> GetAsync(string version, ObjectId objectId, IDictionary<string, string> parameters, CancellationToken? cancellationToken = null) =>
            DoGetAsync(version, uri.Append(objectId.Value), parameters, cancellationToken);

        /// <summary>
        /// The string[] overloads allow one query key to carry several values, and they route to
        /// the matching DoGetAsync overload.
        /// </summary>
        public Task<IVersionedJsonResponse<string>> GetAsync(string version, IDictionary<string, string[]> parameters, CancellationToken? cancellationToken = null) =>
            DoGetAsync(version, uri, parameters, cancellationToken);

        public Task<IVersionedJsonResponse<string>> GetAsync(string version, ObjectId objectId, IDictionary<string, string[]> parameters, CancellationToken? cancellationToken = null) =>
            DoGetAsync(version, uri.Append(objectId.Value), parameters, cancellationToken);

        public Task<IVersionedJsonResponse<string>> GetAsync(string version, ObjectId objectId, CancellationToken? cancellationToken = null) =>
            DoGetAsync(version, uri.Append(objectId.Value), new Dictionary<string, string>(), cancellationToken);

        /// <summary>
        /// Reads one property of an object at root, then objectId, then property, for example the
        /// object's id followed by a property name.
        /// </summary>
        public Task<IVersionedJsonResponse<string>> GetPropertyAsync(string version, ObjectId objectId, ObjectProperty property, CancellationToken? cancellationToken = null) =>
            DoGetAsync(version, uri.Append(objectId.Value).Append(property.Value), new Dictionary<string, string>(), cancellationToken);

        /// <summary>
        /// Posting to an object id alone sends an empty string as the body.
        /// </summary>
        public Task<string> PostAsync(ObjectId objectId, CancellationToken? cancellationToken = null) =>
            DoPostAsync(uri.Append(objectId.Value), string.Empty, cancellationToken);

        public Task<string> PostAsync(ObjectContentJson requestBodyJson, CancellationToken? cancellationToken = null) =>
            DoPostAsync(uri, requestBodyJson.Value, cancellationToken);

        public Task<string> PostPropertyAsync(ObjectId objectId, ObjectProperty property, ObjectContentJson contentJson, CancellationToken? cancellationToken = null) =>
            DoPostAsync(uri.Append(objectId.Value).Append(property.Value), contentJson.Value, cancellationToken);

        public Task<string> PostActionAsync(ObjectId objectId, EndpointAction action, CancellationToken? cancellationToken = null) =>
            DoPostAsync(uri.Append(objectId.Value).Append(action.Value), string.Empty, cancellationToken);

        public Task<string> PatchAsync(ObjectId objectId, ObjectContentJson requestBodyJson, CancellationToken? cancellationToken = null) =>
            DoPatchAsync(uri.Append(objectId.Value), requestBodyJson.Value, cancellationToken);

        public Task<string> PatchAsync(ObjectContentJson requestBodyJson, CancellationToken? cancellationToken = null) =>
            DoPatchAsync(uri, requestBodyJson.Value, cancellationToken);

        /// <summary>
        /// Patches one item inside an object's property collection by appending three segments in
        /// this order: objectId, property, propertyId.
        /// </summary>
        public Task<string> PatchPropertyAsync(ObjectId objectId, ObjectProperty property, ObjectId propertyId, ObjectContentJson patchContentJson, CancellationToken? cancellationToken = null) =>
            DoPatchAsync(uri.Append(objectId.Value).Append(property.Value).Append(propertyId.Value), patchContentJson.Value, cancellationToken);

        public Task<string> PutAsync(ObjectId objectId, ObjectContentJson contentJson, CancellationToken? cancellationToken = null) =>
            DoPutAsync(uri.Append(objectId.Value), contentJson.Value, cancellationToken);

        public Task<string> PutPropertyAsync(ObjectId objectId, ObjectProperty property, ObjectContentJson contentJson, CancellationToken? cancellationToken = null) =>
            DoPutAsync(uri.Append(objectId.Value).Append(property.Value), contentJson.Value, cancellationToken);

        // Endpoint delete should not accept version

        public async Task<string> DeleteAsync(ObjectId objectId, CancellationToken? cancellationToken = null)
        {
            // Unlike the other calls, DELETE sends no version header, and a null cancellation
            // token becomes CancellationToken.None.
            var content = await authenticatedClient
                .DeleteAsync<string>(uri.Append(objectId.Value), null, serializer, cancellationToken ?? CancellationToken.None)
                .ConfigureAwait(false);
            return content.Value;
        }

        /// <summary>
        /// Attaches the If-None-Match header from CreateHeaders, so the server can answer against
        /// the caller's known version; the versioned response is returned to the caller without
        /// changes.
        /// </summary>
        private Task<IVersionedJsonResponse<string>> DoGetAsync(string version, Uri effectiveUri, IDictionary<string, string> parameters, CancellationToken? cancellationToken) =>
            authenticatedClient.GetAsync<string>(
                effectiveUri,
                serializer,
                parameters,
                CreateHeaders(version),
                cancellationToken ?? CancellationToken.None);

        /// <summary>
        /// Same as the overload above, except that query values are arrays, so one key can be
        /// repeated.
        /// </summary>
        private Task<IVersionedJsonResponse<string>> DoGetAsync(string version, Uri effectiveUri, IDictionary<string, string[]> parameters, CancellationToken? cancellationToken) =>
            authenticatedClient.GetAsync<string>(
                effectiveUri,
                serializer,
                parameters,
                CreateHeaders(version),
                cancellationToken ?? CancellationToken.None);

        /// <summary>
        /// POST, PATCH and PUT share one pattern: send the JSON body, wait without capturing the
        /// context, and unwrap Value.
        /// </summary>
        private async Task<string> DoPostAsync(Uri actionUri, string body, CancellationToken? cancellationToken)
        {
            var content = await authenticatedClient
                .PostAsync<string>(actionUri, body, serializer, cancellationToken ?? CancellationToken.None)
                .ConfigureAwait(false);
            return content.Value;
        }

        private async Task<string> DoPatchAsync(Uri effectiveUri, string body, CancellationToken? cancellationToken)
        {
            var content = await authenticatedClient
                .PatchAsync<string>(effectiveUri, body, serializer, cancellationToken ?? CancellationToken.None)
                .ConfigureAwait(false);
            return content.Value;
        }

        private async Task<string> DoPutAsync(Uri actionUri, string body, CancellationToken? cancellationToken)
        {
            var content = await authenticatedClient
                .PutAsync<string>(actionUri, body, serializer, cancellationToken ?? CancellationToken.None)
                .ConfigureAwait(false);
            return content.Value;
        }

        /// <summary>
        /// Builds a fresh dictionary on every call, so header sets are never shared between
        /// requests.
        /// </summary>
        private static Dictionary<string, string> CreateHeaders(string version)
        {
            var headers = new Dictionary<string, string>();
            // A null, empty or whitespace version adds no header, which makes the GET
            // unconditional; a version such as "abc" yields If-None-Match: abc.
            if (!string.IsNullOrWhiteSpace(version))
            {
                headers["If-None-Match"] = version;
            }

            return headers;
        }
    }
}
