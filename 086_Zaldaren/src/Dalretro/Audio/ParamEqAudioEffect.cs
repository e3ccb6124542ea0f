/*
 * ParamEq effect whose constructor binds the filter named by AudioEffect.ParamEq.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class ParamEqAudioEffect : AudioEffect
    {
        internal ParamEqAudioEffect()
            : base(AudioEffect.ParamEq)
        { }
        
    }
}
