namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    using System.Threading.Tasks;
    using Autofac;
    using Zaldaren.Configuration;
    using Zaldaren.Configuration.Subscriptions;
    using Zaldaren.Design.Ai.Audio;
    using ElbeLia.Engagement;
    using ElbeLia.Properties;
    using ElbeLia.Shared;

    /// <summary>
    /// Ribbon command that opens the AI audio dialog for the selected 360-degree media marker; the
    /// text-to-speech, sound-effects and voices commands pick the service it opens with.
    /// </summary>
    public class ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
    {
        public override string Text => Resources.RibbonInsertAiAudioCommandText;

        public override string ToolTipTitle => Resources.RibbonInsertAiAudioCommandToolTip;

        protected virtual AiAudioServiceType ServiceType => AiAudioServiceType.Voices;

        public ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand()
        {
            this.Image = SR.GetSharedImage(SharedImages.AiAudio);
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // Without the subscription feature the engagement window is shown and no dialog opens.
            if (!EngagementWindow.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
            {
                return;
            }

            await ContainerFactoryBase.Container.Resolve<IAiAudioManager>().LaunchDialogAsync(MainForm.Handle,
                new AiAudioDialogLaunchOptions(
                    InitialServiceType: ServiceType,
                    DialogLaunchMode: RibbonThreeSixtyDegreeMediaMarkerAudioCommand.IsReplaceCommandEnabled
                        ? AiAudioDialogLaunchMode.Edit
                        : AiAudioDialogLaunchMode.New)).ConfigureAwait(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Visible = Features.AiAssistantSubscription.IsAvailable();
            Enabled = RibbonThreeSixtyDegreeMediaMarkerAudioCommand.AreRibbonCommandsEnabled;
        }
    }
}
