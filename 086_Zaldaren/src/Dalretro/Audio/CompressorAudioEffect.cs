/*
 * Compressor effect whose constructor binds the filter named by AudioEffect.Compressor.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class CompressorAudioEffect : AudioEffect
    {
        internal CompressorAudioEffect()
            : base(AudioEffect.Compressor)
        { }
        
    }
}
