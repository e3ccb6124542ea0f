/*
 * Shows the display chunk for survey questions outside question bank scenes. Together with its
 * graded and question bank subclasses, it forms four chunks: survey or graded, in a normal scene
 * or a question bank. For any non-results interaction at most one of the four is visible, and
 * results interactions hide all of them.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Shared.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;
using static Zaldaren.Windows.Forms.Ribbon.RibbonChunk;

internal class RibbonChunkFormViewDisplaySurveyCommand : RibbonChunkCommand
{
    /// <summary>
    /// Subclasses negate this test, so the question bank variants show only where this one would
    /// not.
    /// </summary>
    protected virtual bool IsProperSceneType => ProjectProvider.CurrentScene is not IQuestionBankScene;

    public override string Text => Resources.Display;

    public RibbonChunkFormViewDisplaySurveyCommand() => Events = 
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

        // With no interaction, Visible keeps its previous value.
        if (interaction is not null)
        {
            Visible = interaction.IsSurvey && interaction is not IResultsInteraction && IsProperSceneType;
        }
    }
}
