/*
 * Serializes sign-in, sign-out, code-exchange and broadcast-refresh operations behind one
 * single-slot semaphore, hands the real work to the injected ISignIn and ISignOut, and passes each
 * resulting SessionStateChange to OnSessionChanged. OnSessionChanged records the new subscription
 * state and type, optionally tracks analytics, reports any exception, stores the session as
 * current, then raises SessionChanged and, when the state changed, StateChanged. The public
 * overloads take the semaphore and the private overloads assume it is already held. A
 * refresh-error subscription on the OIDC object signs the user out when the refresh token has
 * expired, but only if the semaphore is free at that moment.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using EventArgs = System.EventArgs;

#nullable enable

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class SignInBase : IServiceSignIn
    {
        /// <summary>
        /// Last session passed through OnSessionChanged, and null until the first operation
        /// finishes; the refresh-error handler and the broadcast refresh read it to decide whether
        /// to sign out.
        /// </summary>
        private ISession? currentSession;

        /// <summary>
        /// Count 1 of 1 lets one session operation run at a time; SemaphoreSlim is not reentrant,
        /// so code that holds it must call the private overloads, never the public ones.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim signInSemaphore;
        private readonly INetworkEnvironmentManager networkEnvironmentManager;
        private readonly ISignIn signIn;
        private readonly ISignOut signOut;

        public event EventHandler<EventArgs<ISession>>? SessionChanged;
        public event EventHandler? StateChanged;
        public SubscriptionState State { get; private set; }
        public SubscriptionType Type { get; private set; }
        /// <summary>
        /// True only while RefreshSignInFromBroadcastAsync holds the semaphore, so SessionChanged
        /// and StateChanged handlers raised during a broadcast refresh see true.
        /// </summary>
        public bool IsProcessingBroadcastMessage { get; private set; }

        public SignInBase(INetworkEnvironmentManager networkEnvironmentManager,
            ISignIn signIn,
            ISignOut signOut,
            IOidc oidc)
        {
            this.networkEnvironmentManager = networkEnvironmentManager;
            this.signIn = signIn;
            this.signOut = signOut;

            signInSemaphore = new System.Threading.SemaphoreSlim(1, 1);

            oidc.WhenRefreshError.Subscribe(async isRefreshTokenExpired =>
            {
                // Zero timeout: if another operation holds the semaphore, this refresh error is
                // dropped rather than queued, and the early return skips the finally so nothing is
                // released that was not taken.
                if (!await signInSemaphore.WaitAsync(TimeSpan.Zero).ConfigureAwait(false))
                {
                    return;
                }

                try
                {
                    if (!currentSession!.SignInResult.IsSignedIn)
                    {
                        return;
                    }

                    // Only an expired refresh token forces a sign-out; other refresh errors leave
                    // the session as it is.
                    if (!isRefreshTokenExpired)
                    {
                        return;
                    }

                    Loggers.ThreeSixtySignIn.LogError("SignInBase Signing user out due to refresh error");

                    var sessionChange = await signOut.SignOutAsync(currentSession).ConfigureAwait(false);

                    OnSessionChanged("RefreshErrorSignOut", sessionChange, string.Empty);
                }
                finally
                {
                    signInSemaphore.Release();
                }
            });
        }

        public Task<ISession> SignInAsync()
        {
            // Defaults the reason to "unknown", which reaches analytics under the
            // "AutomaticSignIn" operation.
            return SignInAsync("unknown");
        }

        public async Task<ISession> SignInAsync(string reason)
        {
            await signInSemaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                return await SignInAsync("AutomaticSignIn", reason).ConfigureAwait(false);
            }
            finally
            {
                signInSemaphore.Release();
            }
        }

        /// <summary>
        /// Caller must hold the semaphore; a null operation, as passed by the broadcast path, skips
        /// the analytics call in OnSessionChanged.
        /// </summary>
        private async Task<ISession> SignInAsync(string operation, string reason)
        {
            var sessionChange = await signIn.SignInAsync().ConfigureAwait(false);

            OnSessionChanged(operation, sessionChange, reason);

            return sessionChange.Session;
        }

        public async Task<ISession> SignInAsync(string? accessToken, string? idToken, string? refreshToken)
        {
            await signInSemaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                var sessionChange = await signIn.SignInAsync(accessToken, idToken, refreshToken).ConfigureAwait(false);

                OnSessionChanged("ManualSignIn", sessionChange, string.Empty);

                return sessionChange.Session;
            }
            finally
            {
                signInSemaphore.Release();
            }
        }

        public async Task<ISession> ExchangeCodeAsync(string code, string? codeVerifier, string redirectUri)
        {
            await signInSemaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                var sessionChange = await signIn.ExchangeCodeAsync(code, codeVerifier, redirectUri).ConfigureAwait(false);

                OnSessionChanged("ManualSignIn", sessionChange, string.Empty);

                return sessionChange.Session;
            }
            finally
            {
                signInSemaphore.Release();
            }
        }

        public async Task<ISession> SignOutAsync(ISession session)
        {
            await signInSemaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                return await SignOutAsync(session, "ManualSignOut").ConfigureAwait(false);
            }
            finally
            {
                signInSemaphore.Release();
            }
        }

        private async Task<ISession> SignOutAsync(ISession session, string operation)
        {
            var sessionChange = await signOut.SignOutAsync(session).ConfigureAwait(false);

            OnSessionChanged(operation, sessionChange, string.Empty);

            return sessionChange.Session;
        }

        /// <summary>
        /// Not guarded by the semaphore, so it can run during a sign-in or sign-out.
        /// </summary>
        public Task<Dictionary<string, object?>> GetRefreshTokenData()
        {
            return signIn.GetRefreshTokenData();
        }

        public Task<string?> GetAccessTokenAsync()
        {
            return signIn.GetAccessTokenAsync();
        }

        /// <summary>
        /// With signedIn true, repeats the automatic sign-in; with false, reloads the network
        /// environment and then signs out the current session only if it is signed in. Both paths
        /// pass a null operation, so no analytics are tracked.
        /// </summary>
        public async Task RefreshSignInFromBroadcastAsync(bool signedIn)
        {
            await signInSemaphore.WaitAsync().ConfigureAwait(false);

            IsProcessingBroadcastMessage = true;

            try
            {
                if (signedIn)
                {
                    await SignInAsync(operation: null!, "broadcast").ConfigureAwait(false);
                    return;
                }

                await networkEnvironmentManager.ReloadAsync().ConfigureAwait(false);

                if (currentSession == null || !currentSession.SignInResult.IsSignedIn)
                {
                    return;
                }

                await SignOutAsync(currentSession, operation: null!).ConfigureAwait(false);
            }
            finally
            {
                IsProcessingBroadcastMessage = false;

                signInSemaphore.Release();
            }
        }

        /// <summary>
        /// Example: if State was signed-in and the new session has the same SubscriptionState but
        /// another SubscriptionType, Type is updated and SessionChanged fires, but StateChanged
        /// does not.
        /// </summary>
        private void OnSessionChanged(string operation, SessionStateChange result, string reason)
        {
            // Captured before the overwrite below so the final comparison can detect a change.
            var oldState = State;

            State = result.Session.SubscriptionState;
            Type = result.Session.SubscriptionType;

            if (operation != null)
            {
                // Instances.Analytics may be null, in which case the null-conditional call tracks
                // nothing.
                Zaldaren.ThreeSixty.Model.Instances.Analytics?.Track("sign-in-state", new Dictionary<string, object>()
                {
                    { "operation", operation },
                    { "result", result.Session.SignInResult.ToString() },
                    { "reason", reason },
                    { "message", result.Message },
                    { "message-details", string.IsNullOrEmpty(result.MessageDetails) ?  result.Exception?.ToString() : result.MessageDetails },
                });
            }

            if (result.Exception != null)
            {
                var sessionChangedException = new SessionChangedException("Exception encountered during session operation", result.Exception)
                {
                    Data =
                    {
                        ["operation"] = operation,
                        ["result"] = result.Session.SignInResult,
                        ["reason"] = reason
                    }
                };

                // Forget leaves the report un-awaited, so reporting does not delay storing the
                // session or raising events.
                Zaldaren.ThreeSixty.Model.Instances.ErrorReporter?.SendSilentlyAsync(sessionChangedException).Forget();
            }

            // Stored before the events fire, so a later operation started from a handler sees the
            // new session.
            currentSession = result.Session;

            SessionChanged?.Invoke(this, EventArgs.Create(result.Session));

            if (State != oldState)
            {
                StateChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }
    }
}
