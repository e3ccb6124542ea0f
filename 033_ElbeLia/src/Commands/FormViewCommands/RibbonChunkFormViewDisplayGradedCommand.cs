/*
 * Shows the display chunk for graded, non-results questions when the scene type matches. The
 * question bank subclass inverts the scene test.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;

internal class RibbonChunkFormViewDisplayGradedCommand : RibbonChunkFormViewDisplaySurveyCommand
{
    protected override void OnUpdate()
    {
        var interaction = ElbeLia.Commands.TabCommands.RibbonTabQuestionCommand.GetInteraction();

        if (interaction is not null)
        {
            Visible = !interaction.IsSurvey && interaction is not ElbeLia.Shapes.Interactions.IResultsInteraction && IsProperSceneType;
        }
    }
}
