/*
 * Result codes for the MP4 capture process; only Success is zero.
 */
namespace Zaldaren.Design.Publish.MP4;

public enum Mp4CaptureProcessReturnCode
{
    Error = -1,
    Success = 0,
    MaxDurationOrSizeReached = 1
}
