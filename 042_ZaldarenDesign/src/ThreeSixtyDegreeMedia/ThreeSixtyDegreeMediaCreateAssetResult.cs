/*
 * Results of creating an asset; Unknown uses -1, leaving 0 for Success.
 */
namespace Zaldaren.Design.ThreeSixtyDegreeMedia
{
    public enum ThreeSixtyDegreeMediaCreateAssetResult
    {
        Unknown = -1,
        Success = 0,
        Cancelled = 1,
        FailedAssetCreation = 2
    }
}
