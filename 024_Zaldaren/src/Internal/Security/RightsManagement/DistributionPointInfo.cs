/*
 * Three distribution point kinds, with implicit values 0, 1 and 2 in declaration order.
 */
namespace Zaldaren.Internal.Security.RightsManagement;

internal enum DistributionPointInfo
{
    LicenseAcquisition,

    Publishing,

    ReferralInfo
}
