using Zaldaren.Design.Ai.Audio;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// AI Voices command for feedback form audio.
/// </summary>
internal class FeedbackFormAiVoicesCommand : FeedbackFormAiAudioCommand
{
    /// <inheritdoc />
    public override string Text => Resources.ManageAiVoicesCommandText;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.ManageAiVoicesCommandToolTip;

    /// <inheritdoc />
    public override AiAudioServiceType ServiceType => AiAudioServiceType.Voices;

    /// <inheritdoc />
    public FeedbackFormAiVoicesCommand()
    {
        // Voices uses the profile icon; text and tooltip come from the manage-voices resources
        // rather than insert ones.
        Image = SR.GetSharedImage(SharedImages.SparkleProfile);
    }
}
