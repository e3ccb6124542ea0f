/*
 * Signs a user out by wiping persisted sign-in data and the OIDC state, then reporting a
 * signed-out session that keeps the caller's email address.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class SignOut : ISignOut
    {
        private readonly IOidc oidc;
        private readonly ISignInPersistence signInPersistence;

        public SignOut(ISignInPersistence signInPersistence, IOidc oidc)
        {
            this.signInPersistence = signInPersistence;
            this.oidc = oidc;
        }

        public Task<SessionStateChange> SignOutAsync(ISession session)
        {
            signInPersistence.Clear();
            
            // No asynchronous work runs here, so a completed task is returned.
            oidc.Clear();
            
            return Task.FromResult(new SessionStateChange(new Session(session.EmailAddress, SignInResult.SignedOut), "Success", string.Empty, null));
        }
    }    
}
