/*
 * Converts a subscription type to a license type: only the two personal plans map to One and All,
 * and any other value becomes Trial.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal static class SubscriptionTypeExtensions
{
    public static LicenseType ToLicenseType(this SubscriptionType source) =>
        source switch
        {
            SubscriptionType.PersonalOneDevice => LicenseType.One,
            SubscriptionType.PersonalAllDevices => LicenseType.All,
            _ => LicenseType.Trial
        };
}
