/*
 * Moves the selected shapes one step back in the current slide's z-order, inside a named undo
 * group. The command is enabled only while a slide is being edited and at least one shape is
 * selected.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

[Command("SendBackward")]
public class SendBackwardCommand : BaseCommand
{
    internal SendBackwardCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.SendBackward);
    }

    public override string Text
    {
        get
        {
            return Resources.SendBackwardCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return string.Empty;
        }
    }

    protected override void OnExecute(params object[]? values)
    {
        if (EditingSlide)
        {
            // All z-order changes from one SendBackward call fall into this single undo group.
            using (UndoManager.BeginUndoGrouping(Resources.SendBackwardCommandTransactionName))
            {
                ProjectProvider.CurrentSlideBase.Shapes.SendBackward();
            }
        }
    }

    protected override void OnUpdate()
    {
        Visible = true;
        // The && short-circuits, so CurrentSlideBase is read only while a slide is being edited.
        Enabled = EditingSlide && ProjectProvider.CurrentSlideBase.Shapes.Selected.Count > 0;
    }
}
