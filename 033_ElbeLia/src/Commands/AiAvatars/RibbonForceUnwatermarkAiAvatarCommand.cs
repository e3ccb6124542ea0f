/*
 * Diagnostic command, excluded from automatic loading, that runs the unwatermarking service with a
 * start toast. It subscribes to current-project changes and is visible while the simulation
 * features are available. It is enabled only when a project is open.
 */
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using ElbeLia.Ai.Unwatermark;
using Zaldaren.Windows.Forms;
using static Zaldaren.Configuration.ContainerFactoryBase;

namespace ElbeLia.Commands.AiAvatars
{
    [SkipAutomaticCommandLoading]
    internal sealed class RibbonForceUnwatermarkAiAvatarCommand : AsyncBaseCommand
    {
        public override string Text => "Force Unwatermarking";

        public override string ToolTipTitle => string.Empty;

        public RibbonForceUnwatermarkAiAvatarCommand()
        {
            Events = Zaldaren.Design.Commands.ProjectEvent.CurrentProjectChanged;
        }

        protected override void OnUpdate()
        {
            Visible = AiAvatarSimulationMenus.AreSimulationsAvailable;
            Enabled = Visible && Project is not null;
        }

        protected override Task OnExecuteAsync(params object[] values)
            => Container.Resolve<UnwatermarkingService>().RunAsync(showStartToast: true);
    }
}
