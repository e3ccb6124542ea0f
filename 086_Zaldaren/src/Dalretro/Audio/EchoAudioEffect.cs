/*
 * Echo effect whose constructor binds the filter named by AudioEffect.Echo.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Dalretro.Audio
{
    public class EchoAudioEffect : AudioEffect
    {
        internal EchoAudioEffect()
            : base(AudioEffect.Echo)
        { }
        
    }
}
