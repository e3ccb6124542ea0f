/*
 * Shows the clipboard chunk only while the question form view is active and re-checks this when
 * the scene changes.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Forms;
using Ribbon = Zaldaren.Ribbon.Controls.Ribbon;

internal sealed class RibbonChunkFormViewClipboardCommand : RibbonChunkCommand
{
    public RibbonChunkFormViewClipboardCommand()
    {
        // Starts visible; the first update narrows this to the question form view.
        Visible = true;
        Events = ProjectEvent.CurrentSceneChanged;
    }

    public override string Text => Resources.Clipboard;

    protected override void OnExecute(params object?[]? values)
    {
        
    }

    protected override void OnUpdate()
    {
        Visible = View is CurrentView.QuestionForm;
    }
}
