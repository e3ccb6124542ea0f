/*
 * Runs a browser-based OIDC authorization-code sign-in with PKCE, trying each selected callback
 * listener in turn until one yields a signed-in session. In each attempt the listener starts
 * first, which sets the response mode in the shared config. Then the authorize request is
 * prepared, state and code verifier are persisted, the browser is opened, and the callback is
 * validated and exchanged for a session. The persisted state also lets ResumeFromCallbackUrlAsync
 * finish a flow whose callback arrives in a fresh start of the app as a callback URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using Serilog;
using Zaldaren;

namespace ElbeLia.Internal.SignIn
{
    public sealed class StorylineOidcSignInService : IStorylineOidcSignInService
    {
        // OidcConfig's response modes: 0 is form post, 1 is redirect.
        private const int FormPostResponseMode = 0;

        private readonly IOidcConfig oidcConfig;
        private readonly IStorylineOidcCallbackStrategySelector callbackStrategySelector;
        private readonly IEnumerable<IStorylineOidcLoopbackListener> loopbackListeners;
        private readonly IUrlHandler urlHandler;
        private readonly ISignIn signIn;
        private readonly IOidcSignInStatePersister statePersister;
        private readonly IOidcColdStartCodeExchanger coldStartExchanger;
        private readonly ILogger logger;

        public StorylineOidcSignInService(
            IOidcConfig oidcConfig,
            IStorylineOidcCallbackStrategySelector callbackStrategySelector,
            IEnumerable<IStorylineOidcLoopbackListener> loopbackListeners,
            IUrlHandler urlHandler,
            ISignIn signIn,
            IOidcSignInStatePersister statePersister,
            IOidcColdStartCodeExchanger coldStartExchanger,
            ILogger logger)
        {
            this.oidcConfig = oidcConfig;
            this.callbackStrategySelector = callbackStrategySelector;
            this.loopbackListeners = loopbackListeners;
            this.urlHandler = urlHandler;
            this.signIn = signIn;
            this.statePersister = statePersister;
            this.coldStartExchanger = coldStartExchanger;
            this.logger = logger;
        }

        public async Task<ISession> SignInWithBrowserAsync(CancellationToken cancellationToken)
        {
            var errors = new Dictionary<string, string>();
            // The selector may drop the custom URL scheme listener; the rest are tried in the
            // order returned.
            var listenersToAttempt = callbackStrategySelector.SelectListenersForSignIn(loopbackListeners);

            foreach (var listener in listenersToAttempt)
            {
                // The runtime type name keys the error summary and tags the log entries.
                var listenerName = listener.GetType().Name;

                logger.Information(
                    "Starting Storyline OIDC sign-in with {ListenerName} strategy",
                    listenerName);

                try
                {
                    var session = await TrySignInWithListenerAsync(listener, cancellationToken)
                        .ConfigureAwait(false);

                    // A null result means the callback data was empty; any other result that is
                    // not signed in would already have thrown inside the attempt.
                    if (session?.SignInResult?.IsSignedIn == true)
                    {
                        return session;
                    }

                    errors.Add(listenerName, "OIDC callback returned empty data");
                }
                catch (OperationCanceledException)
                {
                    // Cancellation aborts the whole sign-in instead of moving on, while timeouts
                    // and other errors are recorded and the next listener is tried.
                    throw;
                }
                catch (TimeoutException ex)
                {
                    logger.Warning(
                        ex,
                        "Timeout during Storyline OIDC sign-in with {ListenerName}",
                        listenerName);
                    errors.Add(listenerName, ex.Message);
                }
                catch (Exception ex)
                {
                    logger.Error(
                        ex,
                        "Error during Storyline OIDC sign-in with {ListenerName}",
                        listenerName);
                    errors.Add(listenerName, ex.Message);
                }
            }

            // Reached when every listener failed or none was selected, for example
            // "StorylineOidcLoopbackListener: Timeout while waiting for OIDC HTTP loopback
            // callback".
            throw new InvalidOperationException(
                "All Storyline OIDC sign-in strategies failed: "
                + string.Join("; ", errors.Select(e => $"{e.Key}: {e.Value}")));
        }

        private async Task<ISession> TrySignInWithListenerAsync(
            IStorylineOidcLoopbackListener listener,
            CancellationToken cancellationToken)
        {
            // This must run before the response-mode check below, because starting the listener
            // writes ResponseMode into the shared config.
            var (redirectUri, callbackTask) = listener.StartListening(cancellationToken);

            AuthorizeState authorizeState;
            // The handler serves only the back-channel calls made while preparing the login and is
            // disposed once the authorize state is built.
            using (var backchannelHandler = new HttpClientHandler())
            {
                var oidcClient = CreateOidcClient(redirectUri, backchannelHandler);
                // OidcClient 5 has no response mode option: form post is asked for in the request.
                var frontChannelParameters = new Parameters();
                if (oidcConfig.ResponseMode == FormPostResponseMode)
                {
                    frontChannelParameters.Add("response_mode", "form_post");
                }

                // Produces the start URL plus the state and PKCE code verifier that the callback
                // and the code exchange are checked against.
                authorizeState = await oidcClient.PrepareLoginAsync(frontChannelParameters).ConfigureAwait(false);
            }

            // Persist state and code_verifier before opening the browser so that
            // a cold-start callback can resume the flow.
            statePersister.Save(authorizeState.State, authorizeState.CodeVerifier, redirectUri);

            logger.Information("Opening browser for Storyline browser sign-in");
            urlHandler.Open(new System.Uri(authorizeState.StartUrl));

            // Timeouts and cancellation from the listener surface here and propagate to the loop
            // in SignInWithBrowserAsync.
            var callbackResult = await callbackTask.ConfigureAwait(false);

            if (string.IsNullOrWhiteSpace(callbackResult))
            {
                return null;
            }

            var (code, receivedState) = OidcCallbackParser.ParseFormPostResponse(callbackResult);

            if (string.IsNullOrEmpty(code))
            {
                throw new InvalidOperationException(
                    "OIDC callback did not contain an authorization code");
            }

            // Ordinal comparison; a callback carrying another attempt's state is rejected before
            // any code exchange.
            if (!string.Equals(receivedState, authorizeState.State, StringComparison.Ordinal))
            {
                throw new InvalidOperationException(
                    "OIDC callback state did not match the expected value");
            }

            // The redirect URI must equal the one the authorize request used, so the listener's
            // URI is passed back.
            var session = await signIn
                .ExchangeCodeAsync(code, authorizeState.CodeVerifier, redirectUri)
                .ConfigureAwait(false);

            if (session?.SignInResult?.IsSignedIn != true)
            {
                throw new InvalidOperationException(
                    $"Code exchange did not produce a signed-in session ({session?.SignInResult})");
            }

            // Persisted state is cleared only on success; after a failure it stays until the next
            // Save or until a resume consumes it.
            statePersister.Clear();

            return session;
        }

        public async Task<ISession> ResumeFromCallbackUrlAsync(
            string callbackUrl,
            CancellationToken cancellationToken)
        {
            // With nothing persisted, no flow is waiting, so the URL is ignored and null is
            // returned.
            var pending = statePersister.TryLoad();
            if (pending is null)
            {
                logger.Information("No persisted OIDC state available to resume sign-in from callback URL");
                return null;
            }

            try
            {
                // This check sits inside the try, so even a cancelled resume still clears the
                // persisted state.
                cancellationToken.ThrowIfCancellationRequested();

                // Unlike the custom URL scheme listener, this normalizes the whole URL without
                // splitting it on commas.
                var normalized = OidcCallbackParser.NormalizeCallbackData(
                    callbackUrl,
                    oidcConfig.CustomSchemeResponseFormat);
                var (code, receivedState) = OidcCallbackParser.ParseFormPostResponse(normalized);

                if (string.IsNullOrEmpty(code))
                {
                    throw new InvalidOperationException(
                        "OIDC callback did not contain an authorization code");
                }

                if (!string.Equals(receivedState, pending.State, StringComparison.Ordinal))
                {
                    throw new InvalidOperationException(
                        "OIDC callback state did not match the persisted value");
                }

                logger.Information(
                    "Resuming Storyline OIDC sign-in from cold-start callback URL (codeLength={CodeLength}, verifierLength={VerifierLength}, redirectUri={RedirectUri})",
                    code.Length,
                    pending.CodeVerifier?.Length ?? 0,
                    pending.RedirectUri);

                // The persisted verifier and redirect URI stand in for the in-memory ones the
                // original attempt held; retries are left to the exchanger.
                return await coldStartExchanger
                    .ExchangeWithRetryAsync(code, pending, cancellationToken)
                    .ConfigureAwait(false);
            }
            finally
            {
                // Always clear persisted state once we have consumed (or attempted to consume)
                // the callback URL, regardless of outcome. This prevents a stale state
                // from being reused by a later cold start.
                statePersister.Clear();
            }
        }

        /// <summary>
        /// Builds a client for a single attempt, bound to that attempt's redirect URI. The
        /// discovery policy also accepts endpoints on the configured additional base addresses, and
        /// no user profile is loaded.
        /// </summary>
        private OidcClient CreateOidcClient(
            string redirectUri,
            HttpMessageHandler backchannelHandler)
        {
            return new OidcClient(new OidcClientOptions
            {
                Authority = oidcConfig.Authority,
                ClientId = oidcConfig.ClientId,
                Scope = oidcConfig.Scope,
                RedirectUri = redirectUri,
                LoadProfile = false,
                Policy = new Policy
                {
                    Discovery = new DiscoveryPolicy
                    {
                        AdditionalEndpointBaseAddresses = oidcConfig.AdditionalEndpointAddresses
                    }
                },
                BackchannelHandler = backchannelHandler,
                RefreshDiscoveryDocumentForLogin = false
            });
        }
    }
}
