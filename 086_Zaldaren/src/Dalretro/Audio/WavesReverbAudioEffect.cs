/*
 * WavesReverb effect whose constructor binds the filter named by AudioEffect.WavesReverb.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class WavesReverbAudioEffect : AudioEffect
    {
        internal WavesReverbAudioEffect()
            : base(AudioEffect.WavesReverb)
        { }
        
    }
}
