/*
 * Adds a sound-effects variant of ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand, taking its label
 * and tooltip from the localized Resources and its icon from the shared image set.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    using Zaldaren.Design.Ai.Audio;
    using ElbeLia.Properties;
    using ElbeLia.Shared;

    public class ThreeSixtyDegreeMediaMarkerAudioAiSfxCommand
        : ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand
    {
        public override string Text => Resources.InsertAiSoundEffectsCommandText;

        public override string ToolTipTitle => Resources.InsertAiSoundEffectsCommandToolTip;

        /// <summary>
        /// Apart from the strings and the icon, this value is the only thing that sets this class
        /// apart from its text-to-speech and voices siblings.
        /// </summary>
        protected override AiAudioServiceType ServiceType => AiAudioServiceType.SoundEffects;

        public ThreeSixtyDegreeMediaMarkerAudioAiSfxCommand()
        {
            this.Image = SR.GetSharedImage(SharedImages.AiSfx_16x16);
        }
    }
}
