/*
 * Shows the scoring chunk for graded questions and for free-form ones, and hides it for several
 * interaction types. Those types include hotspots, which get their own attempts chunk. When there
 * is no interaction, Visible keeps its previous value.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using Ribbon = Zaldaren.Ribbon.Controls.Ribbon;
using static Zaldaren.Windows.Forms.Ribbon.RibbonChunk;

internal class RibbonChunkFormViewAttemptsCommand : RibbonChunkCommand
{
    public override string Text => Resources.Scoring;

    public RibbonChunkFormViewAttemptsCommand() => Events = 
        ProjectEvent.CurrentProjectChanged | 
        ProjectEvent.CurrentSceneChanged |
        ProjectEvent.CurrentProjectChanged |
        ProjectEvent.ShapeSelectionChanged;

    protected override void OnExecute(params object?[]? values)
    {
    }

    protected override void OnUpdate()
    {
        var interaction = RibbonTabQuestionCommand.GetInteraction();

        if (interaction is not null)
        {
            // True for any non-survey interaction, and for a free-form one even when it is a
            // survey.
            Visible = !interaction.IsSurvey || interaction is IFreeFormInteractionBaseShape;

            // This check overrides the line above. For example, a free-form hotspot first gets
            // true and then ends up hidden.
            if (interaction is IEssayInteractionShape or 
                               HowManyInteraction or
                               IShortAnswerInteractionShape or 
                               IResultsInteraction or
                               IFreeFormHotspotInteractionShape)
            {
                Visible = false;
            }
        }
    }
}
