/*
 * Shows the inherited publish chunk only in the question bank form view instead of the question
 * form.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Forms;

internal sealed class RibbonChunkQuestionPublishCommand : RibbonChunkFormViewPublishCommand
{
    protected override void OnUpdate() => Visible = View is CurrentView.QuestionBankForm;
}
