/*
 * Probes a fixed set of service endpoints and returns each outcome, success or failure, as a
 * diagnostic response instead of throwing. Every probe but one goes through GetApiResultAsync. The
 * authentication endpoint uses the plain client and the other endpoints use the authenticated one.
 * All probes share one cancellation source created in the constructor, so Dispose cancels any
 * probe still in flight. The team media folders probe returns a fixed answer without sending a
 * request.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal sealed class DiagnosticsClient : IDiagnosticsClient
    {
        private const string UidsPropertyName = "uids";
        private const string UidsPropertyValue = "0";
        private const string StockMediaQueryParameterName = "query";
        private const string StockMediaTypeParameterName = "type";
        private const string StockMediaPageParameterName = "page";
        private const string StockMediaSearchQuery = "diagnostics";
        private const string StockMediaPageNumber = "1";
        private readonly CancellationTokenSource cancellationTokenSource;
        private readonly IDiagnosticClient diagnosticClient;
        private readonly IDiagnosticClient diagnosticAuthenticatedClient;
        private readonly ISerializer serializer;
        private readonly IRequestConfiguration requestConfiguration;
        private readonly IApiUris apiUris;

        public DiagnosticsClient(IDiagnosticClient diagnosticClient, OidcAuthenticatedClient diagnosticAuthenticatedClient, IRequestConfiguration requestConfiguration, IApiUris apiUris)
        {
            this.diagnosticClient = diagnosticClient;
            this.diagnosticAuthenticatedClient = diagnosticAuthenticatedClient;
            serializer = new DummySerializer();
            this.requestConfiguration = requestConfiguration;
            this.apiUris = apiUris;

            // Owned by this instance; its token is passed to every request so that Dispose can
            // abort them all together.
            cancellationTokenSource = new CancellationTokenSource();
        }

        public void Dispose()
        {
            // Cancel runs before Dispose so that awaiting probes see the cancellation. That
            // cancellation reaches GetApiResultAsync as an exception, which it returns as a failed
            // result.
            cancellationTokenSource.Cancel();
            cancellationTokenSource.Dispose();
        }

        public Task<IDiagnosticJsonResponse<string>> GetAuthAsync()
        {
            // The authentication endpoint is probed with the plain client, not the
            // OIDC-authenticated one that every other request here uses.
            return GetApiResultAsync(diagnosticClient, apiUris.Authentication);
        }

        public Task<IDiagnosticJsonResponse<string>> GetReachCoursesAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.ReachThreeSixtyCourses);
        }

        public Task<IDiagnosticJsonResponse<string>> GetContentLibraryCharactersAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.ContentLibraryCharacters);
        }

        public Task<IDiagnosticJsonResponse<string>> GetContentLibraryTemplatesAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.ContentLibraryTemplates);
        }

        public Task<IDiagnosticJsonResponse<string>> GetReviewItemsManifestAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.ReviewItems);
        }

        public Task<IDiagnosticJsonResponse<string>> GetProductsAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.Products);
        }

        public Task<IDiagnosticJsonResponse<string>> GetProductsStableAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.ProductsStable);
        }

        public Task<IDiagnosticJsonResponse<string>> GetStockMediaAsync()
        {
            // Sends a fixed search: query "diagnostics", type "photo" (the Photo enum name in
            // lower case) and page "1".
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.StockMedia, new Dictionary<string, string> {
                { StockMediaQueryParameterName, StockMediaSearchQuery },
                { StockMediaTypeParameterName, StockMediaType.Photo.ToString().ToLowerInvariant() },
                { StockMediaPageParameterName, StockMediaPageNumber },
            });
        }

        public Task<IDiagnosticJsonResponse<string>> GetRemoteFeaturesAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.RemoteFeatures);
        }

        public Task<IDiagnosticJsonResponse<string>> GetTeamTemplatesAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.TeamSlidesTemplates);
        }

        public Task<IDiagnosticJsonResponse<string>> GetTeamFoldersAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.TeamSlidesFolders);
        }

        public Task<IDiagnosticJsonResponse<string>> GetTeamMediaFoldersAsync()
        {
            // Sends no request and completes at once with empty fields, status 301 and the text
            // "deleted".
            return Task.FromResult<IDiagnosticJsonResponse<string>>(new DiagnosticJsonResponse<string>(string.Empty, string.Empty, string.Empty, 301, "deleted"));
        }

        public Task<IDiagnosticJsonResponse<string>> GetNotificationsAsync()
        {
            return GetApiResultAsync(diagnosticAuthenticatedClient, apiUris.Notifications);
        }

        /// <summary>
        /// A null arguments value becomes an empty dictionary, and the second dictionary is always
        /// empty. Any exception, including cancellation, is caught. It is returned as a result that
        /// carries the exception and the address resolved against the configured BaseAddress. A
        /// relative uri is joined to that base, while an absolute uri replaces it.
        /// </summary>
        private async Task<IDiagnosticJsonResponse<string>> GetApiResultAsync(IDiagnosticClient client, Uri uri, Dictionary<string, string> arguments = null)
        {
            try
            {
                return await client.GetDiagnosticsAsync<string>(uri, serializer, arguments ?? new Dictionary<string, string>(), new Dictionary<string, string>(), cancellationTokenSource.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                return new DiagnosticJsonResponse<string>(string.Empty, string.Empty, string.Empty, new Uri(requestConfiguration.BaseAddress, uri).ToString(), ex);
            }
        }
    }
}
