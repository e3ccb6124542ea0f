using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.Publishing;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Reports publish attempts to the translation publishing endpoint: a create starts a tracking
    /// session, updates move its languages on.
    /// </summary>
    internal sealed class PublishTrackingClient : IPublishTrackingClient
    {
        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public PublishTrackingClient(IAuthenticatedClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        [Obsolete("Use CreateWithDetailsAsync for problem details support")]
        public async Task<PublishTrackingSession> CreateAsync(PublishTrackingCreateRequest request, CancellationToken cancellationToken = default) =>
            (await CreateWithDetailsAsync(request, cancellationToken).ConfigureAwait(false)).Session;

        public Task<PublishTrackingCreateResult> CreateWithDetailsAsync(PublishTrackingCreateRequest request, CancellationToken cancellationToken = default) =>
            CreateWithDetailsAsync(request, false, cancellationToken);

        public async Task<PublishTrackingCreateResult> CreateWithDetailsAsync(PublishTrackingCreateRequest request, bool isBackfillRetry, CancellationToken cancellationToken)
        {
            var uri = isBackfillRetry
                ? apiUris.TranslatePublishing.ApplyParameters(new System.Collections.Generic.Dictionary<string, string> { { "backfill", "true" } })
                : apiUris.TranslatePublishing;
            try
            {
                var response = await client.PostAsync<PublishTrackingSession>(uri, request, serializer, cancellationToken).ConfigureAwait(false);
                return new PublishTrackingCreateResult { Session = response.Value };
            }
            catch (HttpClientException ex) when (!ex.IsUnauthorizedOrForbidden && !ex.IsServerError)
            {
                // A refused publish comes back as problem details; the caller decides what it means.
                var details = TryRead(ex.Data["ResponseBody"] as string);
                if (details == null)
                {
                    throw;
                }

                return new PublishTrackingCreateResult { ProblemDetails = details };
            }
        }

        public async Task UpdateAsync(PublishTrackingUpdateRequest request, CancellationToken cancellationToken = default) =>
            await client.PatchAsync<Newtonsoft.Json.Linq.JToken>(apiUris.TranslatePublishing, request, serializer, cancellationToken).ConfigureAwait(false);

        private static PublishingProblemDetails TryRead(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            try
            {
                var body = Newtonsoft.Json.Linq.JObject.Parse(json);
                return new PublishingProblemDetails
                {
                    Type = (string)body["type"],
                    Status = (int?)body["status"] ?? 0,
                    ErrorCode = (string)body["error_code"] ?? (string)body["errorCode"],
                    ParamsJson = body["params"]?.ToString(Newtonsoft.Json.Formatting.None),
                };
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return null;
            }
        }
    }
}
