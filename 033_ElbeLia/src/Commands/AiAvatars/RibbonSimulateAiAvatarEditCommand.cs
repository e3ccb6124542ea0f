/*
 * Configures the inherited avatar simulation to succeed after 10 seconds. It also overrides the
 * target and the can-run check so that both depend on the current selection.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands.AiAvatars
{
    public sealed class RibbonSimulateAiAvatarEditCommand : RibbonSimulateAiAvatarCommand
    {
        protected override AiAvatarFailureKind? ForcedFailure => null;

        protected override TimeSpan DebugDelay => TimeSpan.FromSeconds(10);

        protected override string CommandText => "Simulate Edit Selected (10s -> success)";

        protected override bool CanExecuteSimulation => SelectedAvatar != null;

        protected override IAiAvatarShape SimulationTarget => SelectedAvatar;

        private static IAiAvatarShape SelectedAvatar
        {
            get
            {
                var shapes = FormatterContext.Shapes;
                // Only a selection of exactly one shape counts. Zero or several shapes, a null
                // collection, or one shape that is not an avatar all give null, which makes
                // CanExecuteSimulation false.
                return shapes is { Count: 1 } ? shapes.First() as IAiAvatarShape : null;
            }
        }
    }
}
