/*
 * Shows the insert chunk only while the question form view is active. It re-checks this when the
 * scene changes.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Forms;
using Ribbon = Zaldaren.Ribbon.Controls.Ribbon;

internal class RibbonChunkFormViewInsertCommand : RibbonChunkCommand
{
    public RibbonChunkFormViewInsertCommand()
    {
        // Only scene changes trigger a visibility update.
        Events = ProjectEvent.CurrentSceneChanged;
    }

    public override string Text => Resources.Insert;

    protected override void OnUpdate()
    {
        Visible = View is CurrentView.QuestionForm;
    }
}
