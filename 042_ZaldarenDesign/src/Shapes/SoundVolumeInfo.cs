/*
 * Maps each of the five SoundVolume values to its localized display text through an extension
 * method.
 */
using System;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Shapes
{
    internal static class SoundVolumeInfo
    {
        public static string GetDescription(this SoundVolume soundVolume)
        {
            switch (soundVolume)
            {
                case SoundVolume.Custom:
                    return Zaldaren.Design.Properties.Resources.SoundVolumeCustom;
                case SoundVolume.Low:
                    return Zaldaren.Design.Properties.Resources.SoundVolumeLow;
                case SoundVolume.Medium:
                    return Zaldaren.Design.Properties.Resources.SoundVolumeMedium;
                case SoundVolume.High:
                    return Zaldaren.Design.Properties.Resources.SoundVolumeHigh;
                case SoundVolume.Mute:
                    return Zaldaren.Design.Properties.Resources.SoundVolumeMute;
                default:
                    // Any other value, such as an unnamed number cast to SoundVolume, throws
                    // instead of returning a blank description.
                    throw new ArgumentOutOfRangeException("soundVolume");
            }
        }
    }
}
