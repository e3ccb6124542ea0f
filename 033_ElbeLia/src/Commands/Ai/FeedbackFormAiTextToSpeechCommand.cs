using Zaldaren.Design.Ai.Audio;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// AI text to speech command for feedback form audio.
/// </summary>
internal class FeedbackFormAiTextToSpeechCommand : FeedbackFormAiAudioCommand
{
    /// <inheritdoc />
    public override string Text => Resources.InsertAiTextToSpeechCommandText;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.InsertAiTextToSpeechCommandToolTip;

    /// <inheritdoc />
    public override AiAudioServiceType ServiceType => AiAudioServiceType.TextToSpeech;

    /// <inheritdoc />
    public FeedbackFormAiTextToSpeechCommand()
    {
        // The microphone icon sets text to speech apart from the sound effects and voices
        // commands, which share this base behavior.
        Image = SR.GetSharedImage(SharedImages.MicrophoneWithSparkles);
    }
}
