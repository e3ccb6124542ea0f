using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.Client;
using Newtonsoft.Json;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// The OIDC sign-in: a code exchanged or tokens handed in, or, at a silent sign-in, the stored
    /// refresh token redeemed; the tokens are stored and the subscription token fetched, and the
    /// session is what the subscription verifier makes of it. Without a connection the stored
    /// subscription is verified instead, under the offline rules.
    /// </summary>
    internal sealed class SignIn : ISignIn
    {
        private const string Success = "Success";

        private readonly IDiscoveryClient discoveryClient;
        private readonly IOidcTokenClientFactory tokenClientFactory;
        private readonly IOidc oidc;
        private readonly ISignInPersistence signInPersistence;
        private readonly ISubscriptionClient subscriptionClient;
        private readonly ISubscriptionFactory subscriptionFactory;
        private readonly ISubscriptionVerifier subscriptionVerifier;
        private readonly IJwtHelper jwtHelper;
        private readonly IMachineId machineId;
        private readonly Func<TokenUtilityClient> tokenUtilityClientFactory;

        public SignIn(IDiscoveryClient discoveryClient, IOidcTokenClientFactory tokenClientFactory, IOidc oidc,
            ISignInPersistence signInPersistence, ISubscriptionClient subscriptionClient, ISubscriptionFactory subscriptionFactory,
            ISubscriptionVerifier subscriptionVerifier, IJwtHelper jwtHelper, IMachineId machineId, Func<TokenUtilityClient> tokenUtilityClientFactory)
        {
            this.discoveryClient = discoveryClient;
            this.tokenClientFactory = tokenClientFactory;
            this.oidc = oidc;
            this.signInPersistence = signInPersistence;
            this.subscriptionClient = subscriptionClient;
            this.subscriptionFactory = subscriptionFactory;
            this.subscriptionVerifier = subscriptionVerifier;
            this.jwtHelper = jwtHelper;
            this.machineId = machineId;
            this.tokenUtilityClientFactory = tokenUtilityClientFactory;
        }

        public async Task<SessionStateChange> SignInAsync()
        {
            var email = await LoadAsync(SignInPersistenceKeys.EmailAddress).ConfigureAwait(false);
            var refreshToken = await LoadAsync(SignInPersistenceKeys.RefreshToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(refreshToken))
            {
                return Change(new Session(email, SignInResult.SignedOut), "NoStoredSignIn", null);
            }

            TokenResponse response;
            try
            {
                var tokenEndpoint = await GetTokenEndpointAsync().ConfigureAwait(false);
                using (var tokenClient = tokenClientFactory.Create(tokenEndpoint, refreshTokensOnRequest: true))
                {
                    response = await tokenClient.RequestRefreshTokenAsync(refreshToken).ConfigureAwait(false);
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Net.WebException || e is TaskCanceledException)
            {
                return await OfflineSignInAsync(email, e).ConfigureAwait(false);
            }

            if (response.IsError)
            {
                if (response.ErrorType != ResponseErrorType.Protocol)
                {
                    return await OfflineSignInAsync(email, response.Exception).ConfigureAwait(false);
                }

                // The server refused the stored refresh token: it is spent, so sign-in starts over.
                signInPersistence.Clear();
                oidc.Clear();
                return Change(new Session(email, SignInResult.SignedOutUnauthorized), response.Error, null);
            }

            return await SignInAsync(response.AccessToken, response.IdentityToken, response.RefreshToken).ConfigureAwait(false);
        }

        public async Task<SessionStateChange> SignInAsync(string accessToken, string idToken, string refreshToken)
        {
            if (string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(refreshToken))
            {
                return Change(new Session(string.Empty, SignInResult.SignedOutInvalidCredentials), "MissingTokens", null);
            }

            idToken = string.IsNullOrEmpty(idToken) ? await LoadAsync(SignInPersistenceKeys.IdToken).ConfigureAwait(false) : idToken;
            var identity = jwtHelper.CreateToken(idToken);
            var email = identity.TryGetClaim("email") ?? string.Empty;
            var userId = identity.TryGetClaim("sub") ?? string.Empty;

            oidc.UpdateConfiguration(accessToken, idToken, refreshToken, await GetTokenEndpointAsync().ConfigureAwait(false));
            await signInPersistence.SaveAsync(SignInPersistenceKeys.RefreshToken, refreshToken).ConfigureAwait(false);
            await signInPersistence.SaveAsync(SignInPersistenceKeys.IdToken, idToken).ConfigureAwait(false);
            await signInPersistence.SaveAsync(SignInPersistenceKeys.JwtRaw, accessToken).ConfigureAwait(false);
            await signInPersistence.SaveAsync(SignInPersistenceKeys.EmailAddress, email).ConfigureAwait(false);

            string subscriptionToken;
            try
            {
                subscriptionClient.AuthenticatedUserId = userId;
                subscriptionToken = (await subscriptionClient.GetAsync().ConfigureAwait(false)).Value;
            }
            catch (Exception e)
            {
                // No subscription token, no subscription: the session stays signed out.
                signInPersistence.Delete(SignInPersistenceKeys.Subscription);
                return Change(new Session(email, SignInResult.SignedOutInvalidSubscription), "NoSubscription", e);
            }

            await signInPersistence.SaveAsync(SignInPersistenceKeys.Subscription, subscriptionToken).ConfigureAwait(false);
            return await VerifyAsync(email, userId, idToken, subscriptionToken, accessToken, null).ConfigureAwait(false);
        }

        public async Task<SessionStateChange> ExchangeCodeAsync(string code, string codeVerifier, string redirectUri)
        {
            TokenResponse response;
            try
            {
                using (var tokenClient = tokenClientFactory.Create(await GetTokenEndpointAsync().ConfigureAwait(false)))
                {
                    response = await tokenClient.RequestAuthorizationCodeTokenAsync(code, redirectUri, codeVerifier).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                return Change(new Session(string.Empty, SignInResult.SignedOutNoConnection), "CodeExchangeFailed", e);
            }

            if (response.IsError)
            {
                var result = response.ErrorType == ResponseErrorType.Protocol ? SignInResult.SignedOutInvalidCredentials : SignInResult.SignedOutNoConnection;
                return Change(new Session(string.Empty, result), response.Error, response.Exception);
            }

            return await SignInAsync(response.AccessToken, response.IdentityToken, response.RefreshToken).ConfigureAwait(false);
        }

        public async Task<Dictionary<string, object>> GetRefreshTokenData()
        {
            var status = await tokenUtilityClientFactory().GetRefreshTokenStatusAsync().ConfigureAwait(false);
            return string.IsNullOrEmpty(status) ? new Dictionary<string, object>() : JsonConvert.DeserializeObject<Dictionary<string, object>>(status);
        }

        public Task<string> GetAccessTokenAsync() => Task.FromResult(oidc.AccessToken);

        /// <summary>
        /// Without a connection, the subscription stored at the last sign-in is verified again;
        /// the verifier applies the offline rules (offline window, clock) to it.
        /// </summary>
        private async Task<SessionStateChange> OfflineSignInAsync(string email, Exception exception)
        {
            var subscriptionToken = await LoadAsync(SignInPersistenceKeys.Subscription).ConfigureAwait(false);
            var accessToken = await LoadAsync(SignInPersistenceKeys.JwtRaw).ConfigureAwait(false);
            var idToken = await LoadAsync(SignInPersistenceKeys.IdToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(subscriptionToken) || string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(idToken))
            {
                return Change(new Session(email, SignInResult.SignedOutNoConnection), "NoConnection", exception);
            }

            var userId = jwtHelper.CreateToken(idToken).TryGetClaim("sub") ?? string.Empty;
            return await VerifyAsync(email, userId, idToken, subscriptionToken, accessToken, exception).ConfigureAwait(false);
        }

        private async Task<SessionStateChange> VerifyAsync(string email, string userId, string idToken, string subscriptionToken, string accessToken, Exception exception)
        {
            ISubscription subscription;
            try
            {
                subscription = subscriptionFactory.Create(subscriptionToken, accessToken);
            }
            catch (Exception e)
            {
                return Change(new Session(email, SignInResult.SignedOutInvalidSubscription), "InvalidSubscription", e);
            }

            var (result, reason) = await subscriptionVerifier.VerifyAsync(subscription, userId).ConfigureAwait(false);
            return Change(new Session(email, userId, machineId.Id, idToken, subscription, result), result.IsSignedIn ? Success : reason, exception);
        }

        private async Task<string> GetTokenEndpointAsync()
        {
            var discovery = await discoveryClient.GetAsync().ConfigureAwait(false);
            if (discovery.IsError)
            {
                throw discovery.Exception ?? new HttpRequestException("The sign-in server's discovery document could not be read.");
            }

            return discovery.TokenEndpoint;
        }

        private async Task<string> LoadAsync(string key)
        {
            if (!signInPersistence.Exists(key))
            {
                return null;
            }

            try
            {
                return await signInPersistence.LoadAsync(key).ConfigureAwait(false);
            }
            catch (System.IO.IOException)
            {
                return null;
            }
        }

        private static SessionStateChange Change(ISession session, string message, Exception exception)
        {
            return new SessionStateChange(session, message, exception?.Message ?? string.Empty, exception);
        }
    }
}
