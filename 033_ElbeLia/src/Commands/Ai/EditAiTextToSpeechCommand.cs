/*
 * Edit command for AI text-to-speech. It fixes the sound type the base passes to the dialog, and
 * it appears only when that kind of sound is selected.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

public class EditAiTextToSpeechCommand : EditAiAudioCommand
{
    public override string Text => Resources.EditAiTextToSpeechCommandText;

    public override string ToolTipTitle => Resources.EditAiTextToSpeechCommandToolTip;

    public override Zaldaren.Enums.AiSoundType SoundType => Zaldaren.Enums.AiSoundType.TextToSpeech;

    public EditAiTextToSpeechCommand()
    {
        Image = SR.GetSharedImage(SharedImages.UpdateAiTts);
    }

    protected override void OnUpdate()
    {
        // Shown and enabled only with the AI subscription, exactly one selected shape, and a
        // formatter sound that is an AI text-to-speech sound.
        Visible = Features.AiAssistantSubscription.IsAvailable() && FormatterContext.Sound is IAiSound { SoundType: Zaldaren.Enums.AiSoundType.TextToSpeech } && FormatterContext.Shapes.Count == 1;
        Enabled = Visible;
    }
}
