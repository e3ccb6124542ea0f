/*
 * Runs the unwatermarking service's visual simulation from the ribbon, with the outcome fixed when
 * the command is built; automatic command loading skips it.
 */
using Autofac;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Commands;
using ElbeLia;
using ElbeLia.Ai.Unwatermark;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Shapes;

namespace ElbeLia.Commands.AiAvatars;

[SkipAutomaticCommandLoading]
sealed class RibbonSimulateAiAvatarUnwatermarkCommand : AsyncBaseCommand
{
    readonly string commandText;
    readonly UnwatermarkDispositionKind simulatedOutcome;

    public override string Text => commandText;
    public override string ToolTipTitle => string.Empty;

    public RibbonSimulateAiAvatarUnwatermarkCommand(string commandText, UnwatermarkDispositionKind simulatedOutcome)
    {
        this.commandText = commandText;
        this.simulatedOutcome = simulatedOutcome;

        // Selection and project changes trigger OnUpdate again.
        Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
    }

    protected override void OnUpdate()
    {
        Visible = AiAvatarSimulationMenus.AreSimulationsAvailable;
        // Enabled only when simulations are available and a project is open.
        Enabled = Visible && Project is not null;
    }

    /// <summary>
    /// The service is resolved from the container on each execution, and the returned task is
    /// handed straight to the async base command.
    /// </summary>
    protected override Task OnExecuteAsync(params object?[] values) =>
        ContainerFactoryBase.Container.Resolve<UnwatermarkingService>().RunVisualSimulationAsync(simulatedOutcome, true);
}
