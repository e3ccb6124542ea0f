/*
 * Shows the media insert chunk in the question form view, except for free-form interactions other
 * than text entry. In any other view the chunk is hidden.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms.Forms;
using static Zaldaren.Windows.Forms.Ribbon.RibbonChunk;

internal sealed class RibbonChunkFormViewMediaCommand : RibbonChunkCommand
{
    public override string Text => Resources.Insert;

    public RibbonChunkFormViewMediaCommand()
    {
        Events = ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentProjectChanged;
    }

    protected override void OnUpdate()
    {
        if (View is CurrentView.QuestionForm)
        {
            var interaction = RibbonTabQuestionCommand.GetInteraction();

            // In the question form with no interaction, Visible keeps its previous value.
            if (interaction is not null)
            {
                // For example, a free-form text entry question keeps the chunk, while any other
                // free-form question hides it.
                if (interaction is IFreeFormInteractionBaseShape and not ITextEntryInteractionShape)
                {
                    Visible = false;
                    return;
                }

                Visible = true;
            }
        }
        else
        {
            Visible = false;
        }
    }
}
