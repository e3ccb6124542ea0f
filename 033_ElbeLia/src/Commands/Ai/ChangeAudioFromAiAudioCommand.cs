/*
 * Change-audio command that opens the AI audio dialog in edit mode instead of returning
 * replacement audio directly. The dialog's starting service depends on the audio in context.
 */
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Autofac;

namespace ElbeLia.Commands.Ai;

internal sealed class ChangeAudioFromAiAudioCommand : ChangeAudioCommand
{
    public override string Text => Resources.ChangeAudioFromAiAudioCommandText;

    public ChangeAudioFromAiAudioCommand()
    {
        Image = SR.GetSharedImage(SharedImages.UpdateAiTts);
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Uses the changeable audio, or the formatter's sound when that is null. Only an AI sound
        // of type sound effects opens the sound-effects service; anything else, including non-AI
        // or null audio, opens text-to-speech.
        AiAudioServiceType serviceType = (ChangeableAudioContext.ChangeableAudio ?? FormatterContext.Sound) is IAiSound { SoundType: Zaldaren.Enums.AiSoundType.SoundEffects }
            ? AiAudioServiceType.SoundEffects
            : AiAudioServiceType.TextToSpeech;

        await ContainerFactoryBase.Container.Resolve<IAiAudioManager>()
                       .LaunchDialogAsync(MainForm.Handle, new AiAudioDialogLaunchOptions(serviceType, AiAudioDialogLaunchMode.Edit, TriggeredFrom: "change_audio_to_ai"))
                       .ConfigureAwait(false);
    }

    protected override Task<AudioResult?> GetReplacementAudioAsync(Zaldaren.Undo.IUndoGroup? undoGroup)
    {
        // Always yields null; this command's work is the dialog launch in OnExecuteAsync.
        return Task.FromResult<AudioResult?>(null);
    }

    protected override void OnUpdate()
    {
        // When the feature check fails, Enabled keeps whatever value it had before.
        if (Features.Localization.IsAvailable(false))
        {
            Enabled = ChangeableAudioContext.CanChange;
        }
    }
}
