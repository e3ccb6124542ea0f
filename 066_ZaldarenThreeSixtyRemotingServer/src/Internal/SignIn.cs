/*
 * Exposes a sign-in service to remote callers by forwarding each sign-in, sign-out and token call
 * to an inner ISignIn. Every call first waits on the base class's WaitForInitializers, then hands
 * the inner async call to RemoteWorker.Run, which settles the caller's marshalable completion
 * source. Sessions returned by the inner service are wrapped in Remoting Session objects before
 * they leave. The inner SessionChanged event is relayed outward in the same wrapped form until
 * this object is disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class SignIn : EventSource, Remoting.Model.ISignIn
    {
        /// <summary>
        /// Inner sign-in service. The constructor subscribes to its SessionChanged, so the inner
        /// service holds a reference back to this wrapper until disposal.
        /// </summary>
        private readonly ThreeSixty.Model.ISignIn signIn;

        public event EventHandler<ThreeSixty.Model.EventArgs<ISession>> SessionChanged;

        public SignIn(ThreeSixty.Model.ISignIn signIn, IClientInfo clientInfo) : base(clientInfo)
        {
            this.signIn = signIn;
            signIn.SessionChanged += SessionChangedHandler;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // Unsubscribing here stops the inner service from raising events into a disposed
            // wrapper and from keeping it reachable through its handler list.
            signIn.SessionChanged -= SessionChangedHandler;
        }

        [Obsolete("Kept for backward compatibility since U78 service release")]
        public void SignInAsync(MarshalableCompletionSource<ISession> marshalableCompletionSource)
        {
            WaitForInitializers();
            RemoteWorker.Run<ISession>(async () => new Session(await signIn.SignInAsync().ConfigureAwait(false)),
                marshalableCompletionSource);
        }

        public void SignInAsync(string reason, MarshalableCompletionSource<ISession> marshalableCompletionSource)
        {
            WaitForInitializers();
            RemoteWorker.Run<ISession>(async () => new Session(await signIn.SignInAsync(reason).ConfigureAwait(false)),
                marshalableCompletionSource);
        }

        public void SignInAsync(string accessToken, string idToken, string refreshToken,
            MarshalableCompletionSource<ISession> marshalableCompletionSource)
        {
            WaitForInitializers();
            RemoteWorker.Run<ISession>(
                async () => new Session(await signIn.SignInAsync(accessToken, idToken, refreshToken)
                    .ConfigureAwait(false)),
                marshalableCompletionSource);
        }

        public void SignOutAsync(ISession session, MarshalableCompletionSource<ISession> marshalableCompletionSource)
        {
            WaitForInitializers();
            // The session returned by sign-out is wrapped as well, so the caller always receives a
            // Remoting Session rather than the inner object.
            RemoteWorker.Run<ISession>(async () => new Session(await signIn.SignOutAsync(session).ConfigureAwait(false)),
                marshalableCompletionSource);
        }

        public void GetAccessTokenData(MarshalableCompletionSource<Dictionary<string, object>> marshalableCompletionSource)
        {
            WaitForInitializers();
            // Completes with the dictionary returned by the inner GetRefreshTokenData, passed
            // through without any wrapping.
            RemoteWorker.Run(
                async () => await (signIn.GetRefreshTokenData()).ConfigureAwait(false),
                marshalableCompletionSource);
        }

        private void SessionChangedHandler(object sender, ThreeSixty.Model.EventArgs<ISession> eventArgs)
        {
            NotifySessionChanged(eventArgs.Value);
        }

        private void NotifySessionChanged(ISession session)
        {
            // Each change produces a fresh Session wrapper around the inner session before
            // subscribers see it.
            OnSessionChanged(EventArgs.Create<ISession>(new Session(session)));
        }

        private void OnSessionChanged(ThreeSixty.Model.EventArgs<ISession> eventArgs)
        {
            // Copying the delegate to a local means the null check and the invocation see the same
            // handler list, even if a subscriber leaves in between.
            var invoker = SessionChanged;

            if (invoker == null)
            {
                return;
            }

            // The lambda lets SafeInvoke detach a given handler from SessionChanged.
            SafeInvoke(eventArgs, invoker, i => SessionChanged -= i);
        }
    }
}
