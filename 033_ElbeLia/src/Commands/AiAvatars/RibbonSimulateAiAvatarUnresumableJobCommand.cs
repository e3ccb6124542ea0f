/*
 * Diagnostic command that asks an AiAvatarDebugSimulator, resolved from the container, to simulate
 * resuming an avatar job from a fixed sample transcription and slug. Afterwards it refreshes the
 * editing context of the main form that holds the visible slide view. It is visible only when the
 * avatar, assistant-subscription and diagnostic features are all available, and enabled only while
 * a slide is being edited.
 */
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Ai.Avatars;
using Zaldaren.Windows.Forms.Forms;
using Autofac;

namespace ElbeLia.Commands.AiAvatars
{
    public sealed class RibbonSimulateAiAvatarUnresumableJobCommand : BaseCommand
    {
        private AiAvatarDebugSimulator simulator;

        public override string Text => "Simulate Resume: No Generation Id";

        public override string ToolTipTitle => string.Empty;

        public RibbonSimulateAiAvatarUnresumableJobCommand()
        {
            Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged;
        }

        protected override void OnUpdate()
        {
            Enabled = EditingSlide;
            Visible = Features.AiAvatarsAvailable.IsAvailable() &&
                      Features.AiAssistantSubscription.IsAvailable() &&
                      Features.DiagnosticCommands.IsAvailable();
        }

        protected override void OnExecute(params object[] values)
        {
#pragma warning disable CS0618
            // The simulator is resolved on the first execution and cached in the field, so later
            // runs reuse that same instance.
            simulator ??= ContainerFactoryBase.Container.Resolve<AiAvatarDebugSimulator>();
#pragma warning restore CS0618

            var audioConfig = new AiAvatarConfig
            {
                Transcription = "the fox jumped over the lazy dog, the fox jumped over the lazy dog, the fox jumped over the lazy dog",
                FilenameSlug = "the-fox-jumped-over-the-lazy-dog",
            };

            simulator.SimulateUnresumableResume(audioConfig);

            SlideView currentView = SlideView;
            // The refresh is skipped when there is no slide view, when it is hidden, or when its
            // parent form is not a MainFormBase.
            if (currentView is {Visible: true} && currentView.ParentForm is MainFormBase parentForm)
            {
                parentForm.UpdateEditingContext(true);
            }
        }
    }
}
