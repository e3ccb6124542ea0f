/*
 * Limits the inherited publish chunk to the question form view, and it is visible only there.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Windows.Forms.Forms;

internal class RibbonChunkFormViewPublishCommand : RibbonChunkPublishCommand
{
    protected override void OnUpdate()
    {
        Visible = View is CurrentView.QuestionForm;
    }
}
