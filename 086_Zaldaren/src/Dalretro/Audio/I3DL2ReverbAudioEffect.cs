/*
 * I3DL2 reverb effect whose constructor binds the filter named by AudioEffect.I3DL2Reverb.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class I3DL2ReverbAudioEffect : AudioEffect
    {
        internal I3DL2ReverbAudioEffect()
            : base(AudioEffect.I3DL2Reverb)
        { }
        
    }
}
