/*
 * Forwards sign-in, sign-out and token requests to a remote helper and awaits each reply without
 * capturing the caller's context. It also raises the helper's session changes again as local
 * events.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
    public class RpcSignIn : ISignIn
    {
		private readonly IRpcSignInHelper helper;

		public RpcSignIn(RpcClient client)
		{
			this.helper = client.GetRpcImplementation<IRpcSignInHelper>();
			this.helper.SessionChanged += (sender, args) =>
			{
				// The session value is wrapped in new EventArgs, and the helper's sender is passed
				// through unchanged.
				this.SessionChanged?.Invoke(sender, new EventArgs<ISession>(args.Value));
			};
		}

		public event System.EventHandler<EventArgs<ISession>> SessionChanged;

        [System.Obsolete("Kept for backward compatibility since U78 service release")]
        public Task<ISession> SignInAsync()
        {
            // Passes the reason "unknown", so both overloads go through the same remote call.
            return SignInAsync("unknown");
        }

        public async Task<ISession> SignInAsync(string reason)
        {
            return await this.helper.SignInAsync(reason).ConfigureAwait(false);
        }

        public async Task<ISession> SignInAsync(string accessToken, string idToken, string refreshToken)
		{
			return await this.helper.SignInAsync(accessToken, idToken, refreshToken).ConfigureAwait(false);
		}

		public async Task<ISession> ExchangeCodeAsync(string code, string codeVerifier, string redirectUri)
		{
			return await this.helper.ExchangeCodeAsync(code, codeVerifier, redirectUri).ConfigureAwait(false);
		}

		public async Task<ISession> SignOutAsync(ISession session)
        {
            // The session is wrapped in an RpcSession before it is sent to the helper.
            return await this.helper.SignOutAsync(new RpcSession(session)).ConfigureAwait(false);
        }

		/// <summary>
		/// Although the name has no Async suffix, this returns the helper's task without awaiting
		/// it, so callers must await it themselves.
		/// </summary>
		public Task<Dictionary<string, object>> GetRefreshTokenData()
        {
			return this.helper.GetRefreshTokenDataAsync();
        }

        public Task<string> GetAccessTokenAsync()
        {
            return this.helper.GetAccessTokenAsync();
        }
    }
}
