/*
 * Shows the text chunk only in the question form view. EditorSupportsFormatting is shared with the
 * paragraph direction commands to enable them.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Forms;
using Ribbon = Zaldaren.Ribbon.Controls.Ribbon;

using RichTextBox=System.Windows.Forms.RichTextBox;

internal sealed class RibbonChunkFormViewTextCommand : RibbonChunkCommand
{
    public RibbonChunkFormViewTextCommand()
    {
        Events = ProjectEvent.CurrentSceneChanged;
    }

    public override string Text => Resources.Text;

    protected override void OnUpdate()
    {
        Visible = View is CurrentView.QuestionForm;
    }

    /// <summary>
    /// Short-circuits to false when there is no form view, no question control or no text editor.
    /// Otherwise it asks the question control whether the editor's control supports formatting.
    /// </summary>
    internal static bool EditorSupportsFormatting => Forms.FormView.FormView.Instance is not null 
                                                 && Forms.FormView.FormView.Instance.QuestionControl is not null 
                                                 && FormatterContext.TextEditor is not null 
                                                 && Forms.FormView.FormView.Instance.QuestionControl.TextBoxSupportsFormatting(FormatterContext.TextEditor.Control);
}
