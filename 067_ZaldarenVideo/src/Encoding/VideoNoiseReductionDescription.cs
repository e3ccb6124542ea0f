/*
 * Turns a VideoNoiseReduction setting into localized display text for the three named levels.
 */
using System;
namespace Zaldaren.Video.Encoding;

public static class VideoNoiseReductionDescription
{
    public static string GetDescription(VideoNoiseReduction videoNoiseReduction)
    {
        switch (videoNoiseReduction)
        {
            case VideoNoiseReduction.None:
                return Video.Properties.Resources.None;
            case VideoNoiseReduction.Light:
                return Video.Properties.Resources.Light;
            case VideoNoiseReduction.Heavy:
                return Video.Properties.Resources.Heavy;
            // An integer cast to the enum that matches no level throws ArgumentOutOfRangeException
            // instead of returning a label.
            default:
                throw new ArgumentOutOfRangeException("videoNoiseReduction");
        }
    }
}
