/*
 * Lists motion estimation levels, with None as the zero default.
 */
namespace Zaldaren.Video.Encoding
{
    public enum VideoMotionEstimation
    {
        None,
        Optimal,
        Deep
    }
}
