/*
 * Lists service status levels, with Unknown first so that it is the enum's default value.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal enum Status
    {
        Unknown,
        MajorOutage,
        DegradedPerformance,
        PartialOutage,
        UnderMaintenance,
        Operational
    }
}
