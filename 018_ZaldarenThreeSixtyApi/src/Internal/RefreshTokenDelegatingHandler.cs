using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    /// <summary>
    /// Sends every request with the access token. When the service answers 401, the tokens are
    /// refreshed once through the token client and the request is sent again with the new access
    /// token. Refreshed tokens and refresh failures are reported through the events.
    /// </summary>
    internal sealed class RefreshTokenDelegatingHandler : DelegatingHandler
    {
        private const string InvalidGrant = "invalid_grant";

        private readonly TokenClient tokenClient;
        private readonly SemaphoreSlim refreshLock = new SemaphoreSlim(1, 1);
        private string refreshToken;
        private string accessToken;

        public RefreshTokenDelegatingHandler(TokenClient tokenClient, string refreshToken, string accessToken, HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
            this.tokenClient = tokenClient;
            this.refreshToken = refreshToken;
            this.accessToken = accessToken;
        }

        /// <summary>New access, refresh and id tokens.</summary>
        public event Action<string, string, string> TokenRefreshed;

        /// <summary>True when the refresh token itself was refused (expired or revoked).</summary>
        public event Action<bool> TokenRefreshError;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var sentToken = accessToken;
            if (sentToken != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", sentToken);
            }

            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.StatusCode != HttpStatusCode.Unauthorized || string.IsNullOrEmpty(refreshToken))
            {
                return response;
            }

            if (!await RefreshAsync(sentToken, cancellationToken).ConfigureAwait(false))
            {
                return response;
            }

            response.Dispose();
            var retry = request.Recreate();
            retry.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            return await base.SendAsync(retry, cancellationToken).ConfigureAwait(false);
        }

        private async Task<bool> RefreshAsync(string refusedAccessToken, CancellationToken cancellationToken)
        {
            await refreshLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                // Another request refreshed the tokens while this one waited.
                if (accessToken != refusedAccessToken)
                {
                    return true;
                }

                var tokenResponse = await tokenClient.RequestRefreshTokenAsync(refreshToken, cancellationToken: cancellationToken).ConfigureAwait(false);
                if (tokenResponse.IsError)
                {
                    TokenRefreshError?.Invoke(tokenResponse.Error == InvalidGrant);
                    return false;
                }

                accessToken = tokenResponse.AccessToken;
                refreshToken = tokenResponse.RefreshToken ?? refreshToken;
                TokenRefreshed?.Invoke(accessToken, refreshToken, tokenResponse.IdentityToken);
                return true;
            }
            finally
            {
                refreshLock.Release();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tokenClient.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
