/*
 * Toggles the slide view's rulers inside a named undo group. The entry is visible only when a
 * project and a current slide exist and no shape is selected. Its check mark follows
 * SlideView.ShowRulers.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RulerCommand : BaseCommand
{
    internal RulerCommand()
    {
        // The entry starts checked, and OnUpdate later replaces this with the view's real ruler
        // state.
        Checked = true;
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;
    }

    public override string Text
    {
        get { return Resources.RulerCommandText; }
    }

    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected override void OnExecute(params object[] values)
    {
        if (SlideView != null)
        {
            using (UndoManager.BeginUndoGrouping(Resources.ShowRulers))
            {
                // Nothing happens when there is no slide view, so the undo group is then never
                // opened.
                SlideView.ShowRulers = !SlideView.ShowRulers;
            }
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = HasProject && ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlideBase.SelectedShapes.Count == 0;
        // Without a slide view the entry shows unchecked.
        Checked = SlideView != null && SlideView.ShowRulers;
    }
}
