using Zaldaren.Design.Ai.Audio;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// AI sound effects command for feedback form audio.
/// </summary>
internal class FeedbackFormAiSoundEffectsCommand : FeedbackFormAiAudioCommand
{
    /// <inheritdoc />
    public override string Text => Resources.InsertAiSoundEffectsCommandText;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.InsertAiSoundEffectsCommandToolTip;

    /// <inheritdoc />
    public override AiAudioServiceType ServiceType => AiAudioServiceType.SoundEffects;

    /// <inheritdoc />
    public FeedbackFormAiSoundEffectsCommand()
    {
        // Only the icon differs from the other AI audio commands; the service type selects which
        // dialog tab opens.
        Image = SR.GetSharedImage(SharedImages.SpeakerWithSparkles);
    }
}
