/*
 * Distortion effect whose constructor binds the filter named by AudioEffect.Distortion.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class DistortionAudioEffect : AudioEffect
    {
        internal DistortionAudioEffect()
            : base(AudioEffect.Distortion)
        { }
        
    }
}
