/*
 * Mute control of a mixer line, adding nothing beyond the on/off MixerBoolControl behaviour.
 */
namespace Dalretro.Audio
{
    public class MixerMuteControl : MixerBoolControl
    {
        #region MixerControl
        internal MixerMuteControl(MixerLine mixerLine, WinApi.MIXERCONTROL mc)
            : base(mixerLine, mc)
        {
        }

        #endregion

    }
}
