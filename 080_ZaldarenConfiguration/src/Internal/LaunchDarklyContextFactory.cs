/*
 * Builds the LaunchDarkly evaluation context for an identity. Signed-out identities get an
 * anonymous context with a fixed key, and signed-in ones get a user context keyed by user id that
 * carries the subscription id under two attribute names, the region and any labs keys.
 */
using LaunchDarkly.Sdk;

using System.Linq;

namespace Zaldaren.Configuration.Internal
{
    internal static class LaunchDarklyContextFactory
    {
        private const string LabsAttributeName = "labs";

        public static Context CreateAnonymous()
        {
            return Context
                .Builder("placeholder")
                .Anonymous(true)
                .Build();
        }

        public static Context Create(LaunchDarklyIdentity identity)
        {
            if (!identity.IsSignedIn)
            {
                return CreateAnonymous();
            }

            return CreateUser(identity);
        }

        private static Context CreateUser(LaunchDarklyIdentity identity)
        {
            var builder = Context
                .Builder(ContextKind.Of("user"), identity.UserId)
                .Set("subscription", identity.SubscriptionId)
                .Set("subscriptionId", identity.SubscriptionId)
                .Set("region", identity.Region);

            // An empty list leaves the labs attribute unset rather than setting an empty array.
            // Keys "a" and "b" become a two-string array.
            if (identity.LabsKeys.Count > 0)
            {
                builder.Set(
                    LabsAttributeName,
                    LdValue.ArrayFrom(identity.LabsKeys.Select(LdValue.Of)));
            }

            return builder.Build();
        }
    }
}
