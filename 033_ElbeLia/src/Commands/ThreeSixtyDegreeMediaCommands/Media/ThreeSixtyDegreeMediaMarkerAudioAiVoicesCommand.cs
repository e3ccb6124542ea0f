/*
 * Adds a command for managing AI voices on top of ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand,
 * taking its label and tooltip from the localized Resources and its icon from the shared image
 * set.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    using Zaldaren.Design.Ai.Audio;
    using ElbeLia.Properties;
    using ElbeLia.Shared;

    public class ThreeSixtyDegreeMediaMarkerAudioAiVoicesCommand
        : ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand
    {
        public override string Text => Resources.ManageAiVoicesCommandText;

        public override string ToolTipTitle => Resources.ManageAiVoicesCommandToolTip;

        /// <summary>
        /// Voices is reported as the service kind, the same way the sound-effects and
        /// text-to-speech commands report theirs.
        /// </summary>
        protected override AiAudioServiceType ServiceType => AiAudioServiceType.Voices;

        public ThreeSixtyDegreeMediaMarkerAudioAiVoicesCommand()
        {
            this.Image = SR.GetSharedImage(SharedImages.AiVoices_16x16);
        }
    }
}
