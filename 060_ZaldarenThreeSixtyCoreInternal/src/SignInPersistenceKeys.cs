/*
 * Holds the fixed, opaque names under which sign-in values are persisted, grouped into cloud and
 * local regions. All gathers all eight of them, so SignInPersistence.Clear removes each one.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal static class SignInPersistenceKeys
    {
        #region Cloud persistence keys

        internal const string RefreshToken = "4166C4FC";
        internal const string LastRun = "1EDCBBDC";
        internal const string EmailAddress = "87E65ACA";

        #endregion

        #region Local persistence keys

        internal const string JwtRaw = "A2FC4263";
        internal const string IdToken = "444B68D0";
        internal const string DiscoveryResponse = "65DBF54A";
        internal const string Subscription = "8B7E95E9";
        internal const string SessionClosed = "DC3B9E42";

        #endregion

        /// <summary>
        /// A key that is added above but left out of this array is not removed when sign-in storage
        /// is cleared.
        /// </summary>
        public static readonly IList<string> All = new[]
        {
            RefreshToken,
            LastRun,
            EmailAddress,
            JwtRaw,
            IdToken,
            DiscoveryResponse,
            Subscription,
            SessionClosed
        };
    }
}
