/*
 * Edit command for AI sound effects. It fixes the sound type the base passes to the dialog, and it
 * appears only when that kind of sound is selected.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

public class EditAiSoundEffectsCommand : EditAiAudioCommand
{
    public override string Text => Resources.EditAiSoundEffectsCommandText;

    public override string ToolTipTitle => Resources.EditAiSoundEffectsCommandToolTip;

    public override Zaldaren.Enums.AiSoundType SoundType => Zaldaren.Enums.AiSoundType.SoundEffects;

    public EditAiSoundEffectsCommand()
    {
        Image = SR.GetSharedImage(SharedImages.ReplaceAiSfx);
    }

    protected override void OnUpdate()
    {
        // Shown and enabled only with the AI subscription, exactly one selected shape, and a
        // formatter sound that is an AI sound-effects sound.
        Visible = Features.AiAssistantSubscription.IsAvailable() && FormatterContext.Sound is IAiSound { SoundType: Zaldaren.Enums.AiSoundType.SoundEffects }  && FormatterContext.Shapes.Count == 1;
        Enabled = Visible;
    }
}
