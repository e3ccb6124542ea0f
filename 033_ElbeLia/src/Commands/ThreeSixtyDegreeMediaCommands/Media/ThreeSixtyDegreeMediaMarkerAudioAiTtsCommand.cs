/*
 * Adds a text-to-speech variant of ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand, taking its
 * label and tooltip from the localized Resources and its icon from the shared image set.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    using Zaldaren.Design.Ai.Audio;
    using ElbeLia.Properties;
    using ElbeLia.Shared;

    public class ThreeSixtyDegreeMediaMarkerAudioAiTtsCommand
        : ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand
    {
        public override string Text => Resources.InsertAiTextToSpeechCommandText;

        public override string ToolTipTitle => Resources.InsertAiTextToSpeechCommandToolTip;

        /// <summary>
        /// TextToSpeech is the AI audio service kind this subclass reports, and it is what it
        /// changes besides the strings and the icon.
        /// </summary>
        protected override AiAudioServiceType ServiceType => AiAudioServiceType.TextToSpeech;

        public ThreeSixtyDegreeMediaMarkerAudioAiTtsCommand()
        {
            this.Image = SR.GetSharedImage(SharedImages.AiTts_16x16);
        }
    }
}
