/*
 * Chorus effect whose constructor binds the filter named by AudioEffect.Chorus.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class ChorusAudioEffect: AudioEffect
    {
        internal ChorusAudioEffect()
            : base(AudioEffect.Chorus)
        { }
        
    }
}
