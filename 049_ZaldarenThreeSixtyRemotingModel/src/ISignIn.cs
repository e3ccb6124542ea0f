/*
 * Signs a user in or out and reports session changes through SessionChanged, delivering ISession
 * values through completion sources. Sign-in has three overloads: a parameterless obsolete one,
 * one taking a reason, and one taking access, id and refresh tokens.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ISignIn : IEventSource
    {
        event EventHandler<EventArgs<ISession>> SessionChanged;

        /// <summary>
        /// Calls to this overload compile with an obsolete warning.
        /// </summary>
        [Obsolete("Kept for backward compatibility since U78 service release")]
        void SignInAsync(MarshalableCompletionSource<ISession> marshalableCompletionSource);

        void SignInAsync(string reason,MarshalableCompletionSource<ISession> marshalableCompletionSource);

        void SignInAsync(
            string accessToken,
            string idToken,
            string refreshToken,
            MarshalableCompletionSource<ISession> marshalableCompletionSource);

        void SignOutAsync(ISession session, MarshalableCompletionSource<ISession> marshalableCompletionSource);

        /// <summary>
        /// Delivers token data as a dictionary from string to object.
        /// </summary>
        void GetAccessTokenData(MarshalableCompletionSource<Dictionary<string, object>> marshalableCompletionSource);
    }
}
