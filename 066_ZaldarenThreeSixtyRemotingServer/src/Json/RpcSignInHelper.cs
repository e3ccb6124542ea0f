/*
 * Adapts the sign-in service for JSON RPC: every session it returns, including those carried by
 * the SessionChanged event, is wrapped in an RpcSession, while tokens and refresh data pass
 * through unchanged.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json
{
    public class RpcSignInHelper : Remoting.Model.Json.IRpcSignInHelper
    {
        private readonly ISignIn signIn;

        public RpcSignInHelper(ISignIn signIn)
        {
            this.signIn = signIn;

            // Because the subscription is made in the constructor, session changes are re-raised
            // from construction onward; the original sender is kept and only the payload is
            // wrapped.
            this.signIn.SessionChanged += (sender, args) =>
                SessionChanged?.Invoke(sender, new EventArgs<Remoting.Model.Json.RpcSession>(new Remoting.Model.Json.RpcSession(args.Value)));
        }

        public event EventHandler<EventArgs<Remoting.Model.Json.RpcSession>> SessionChanged;

        public async Task<Remoting.Model.Json.RpcSession> SignInAsync(string reason) =>
            new Remoting.Model.Json.RpcSession(await signIn.SignInAsync(reason).ConfigureAwait(false));

        public async Task<Remoting.Model.Json.RpcSession> SignInAsync(string accessToken, string idToken, string refreshToken) =>
            new Remoting.Model.Json.RpcSession(await signIn.SignInAsync(accessToken, idToken, refreshToken).ConfigureAwait(false));

        public async Task<Remoting.Model.Json.RpcSession> ExchangeCodeAsync(string code, string codeVerifier, string redirectUri) =>
            new Remoting.Model.Json.RpcSession(await signIn.ExchangeCodeAsync(code, codeVerifier, redirectUri).ConfigureAwait(false));

        /// <summary>
        /// The incoming RpcSession is handed to the service without conversion, and the session the
        /// service returns is wrapped again.
        /// </summary>
        public async Task<Remoting.Model.Json.RpcSession> SignOutAsync(Remoting.Model.Json.RpcSession session) =>
            new Remoting.Model.Json.RpcSession(await signIn.SignOutAsync(session).ConfigureAwait(false));

        /// <summary>
        /// Returns the service's task directly, with no await or wrapping, so its faults reach the
        /// caller unchanged.
        /// </summary>
        public Task<System.Collections.Generic.Dictionary<string, object>> GetRefreshTokenDataAsync() => signIn.GetRefreshTokenData();

        public async Task<string> GetAccessTokenAsync() => await signIn.GetAccessTokenAsync().ConfigureAwait(false);
    }
}
