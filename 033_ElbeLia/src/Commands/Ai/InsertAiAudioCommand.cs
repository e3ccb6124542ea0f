/*
 * Base for commands that open the AI audio dialog to create audio. Subclasses supply the starting
 * service and the analytics source string, and may override the launch mode, which defaults to
 * New.
 */
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Commands;
using ElbeLia.Engagement;
using Autofac;
using Zaldaren.Design.Shapes;

namespace ElbeLia.Commands.Ai;

internal abstract class InsertAiAudioCommand : AsyncBaseCommand
{
    protected readonly IAiAudioManager aiAudioManager;

    protected abstract AiAudioServiceType ServiceType { get; }

    protected virtual AiAudioDialogLaunchMode DialogLaunchMode => AiAudioDialogLaunchMode.New;

    protected abstract string AnalyticsTriggeredFrom { get; }

    protected InsertAiAudioCommand()
    {
        aiAudioManager = ContainerFactoryBase.Container.Resolve<IAiAudioManager>();
        Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // A false result from the subscription check ends the command before the dialog opens.
        if (!EngagementWindow.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
        {
            return;
        }

        await aiAudioManager.LaunchDialogAsync(MainForm.Handle, new AiAudioDialogLaunchOptions(
            InitialServiceType: ServiceType,
            DialogLaunchMode: DialogLaunchMode,
            TriggeredFrom: AnalyticsTriggeredFrom
        )).ConfigureAwait(false);
    }

    protected override void OnUpdate()
    {
        // Enabled follows whether a slide is being edited, while visibility depends only on the
        // subscription, so the command can be visible yet disabled.
        Enabled = EditingSlide;
        Visible = Features.AiAssistantSubscription.IsAvailable();
    }
}
