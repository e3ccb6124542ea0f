/*
 * Maps a subscription type to a license type. The two durable kinds keep matching values, and
 * every other value, including unknown ones, becomes Standard.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App
{
    internal static class SubscriptionTypeExtensions
    {
        public static LicenseType ToLicenseType(this SubscriptionType source)
        {
            switch (source)
            {
                case SubscriptionType.Durable:
                    return LicenseType.Durable;
                case SubscriptionType.Durable3User:
                    return LicenseType.Durable3User;
                default:
                    return LicenseType.Standard;
            }
        }
    }
}
