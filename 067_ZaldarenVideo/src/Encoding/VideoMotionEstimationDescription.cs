/*
 * Turns a VideoMotionEstimation value into localized display text; None reuses the same resource
 * string as the other description classes.
 */
using System;
namespace Zaldaren.Video.Encoding;

public static class VideoMotionEstimationDescription
{
    public static string GetDescription(VideoMotionEstimation motionEstimation)
    {
        switch (motionEstimation)
        {
            case VideoMotionEstimation.None:
                return Video.Properties.Resources.None;
            case VideoMotionEstimation.Optimal:
                return Video.Properties.Resources.Optimal;
            case VideoMotionEstimation.Deep:
                return Video.Properties.Resources.Deep;
            // Undefined enum values throw ArgumentOutOfRangeException rather than returning an
            // empty label.
            default:
                throw new ArgumentOutOfRangeException("motionEstimation");
        }
    }
}
