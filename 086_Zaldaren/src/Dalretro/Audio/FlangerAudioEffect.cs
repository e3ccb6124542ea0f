/*
 * Flanger effect whose constructor binds the filter named by AudioEffect.Flanger.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class FlangerAudioEffect : AudioEffect
    {
        internal FlangerAudioEffect()
            : base(AudioEffect.Flanger)
        { }
        
    }
}
