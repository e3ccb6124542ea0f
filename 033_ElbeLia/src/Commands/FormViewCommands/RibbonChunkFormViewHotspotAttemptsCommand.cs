/*
 * Shows the attempts chunk only for free-form hotspot interactions, the one type its base hides.
 * The two chunks therefore never show together for the same interaction.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using static Zaldaren.Windows.Forms.Ribbon.RibbonChunk;

internal sealed class RibbonChunkFormViewHotspotAttemptsCommand : RibbonChunkFormViewAttemptsCommand
{
    protected override void OnUpdate()
    {
        var interaction = RibbonTabQuestionCommand.GetInteraction();

        if (interaction is not null)
        {
            // A null interaction leaves Visible as it was.
            Visible = interaction is IFreeFormHotspotInteractionShape;
        }
    }
}
