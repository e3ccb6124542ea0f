/*
 * Gargle effect whose constructor binds the filter named by AudioEffect.Gargle.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class GargleAudioEffect : AudioEffect
    {
        internal GargleAudioEffect()
            : base(AudioEffect.Gargle)
        { }
        
    }
}
