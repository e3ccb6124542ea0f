/*
 * Base for commands that reopen the AI audio dialog in edit mode on the formatter's current sound.
 * Subclasses fix the sound type, and that type picks the dialog's starting service.
 */
using Zaldaren.Configuration;
using System.Threading.Tasks;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Engagement;
using Autofac;

namespace ElbeLia.Commands.Ai;

public abstract class EditAiAudioCommand : AsyncBaseCommand
{
    /// <summary>
    /// Resolved once per command instance in the constructor.
    /// </summary>
    private readonly IAiAudioManager aiAudioManager;

    protected EditAiAudioCommand()
    {
        aiAudioManager = ContainerFactoryBase.Container.Resolve<IAiAudioManager>();
        Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
    }

    public abstract Zaldaren.Enums.AiSoundType SoundType { get; }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Both guards must pass: the subscription check must return true and the formatter's sound
        // must be an AI sound.
        if (!EngagementWindow.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
        {
            return;
        }
        if (FormatterContext.Sound is not IAiSound)
        {
            return;
        }

        // Only TextToSpeech maps to the text-to-speech service; every other sound type opens sound
        // effects.
        await aiAudioManager.LaunchDialogAsync(MainForm.Handle, new AiAudioDialogLaunchOptions(
            InitialServiceType: SoundType == Zaldaren.Enums.AiSoundType.TextToSpeech ? AiAudioServiceType.TextToSpeech : AiAudioServiceType.SoundEffects,
            DialogLaunchMode: AiAudioDialogLaunchMode.Edit,
            TriggeredFrom: "edit_ai_audio"
        )).ConfigureAwait(true);
    }
}
