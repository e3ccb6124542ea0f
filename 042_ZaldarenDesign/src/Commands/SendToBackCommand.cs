/*
 * Sends the selected shapes to the back of the current slide, inside a named undo group. The
 * command is enabled only while a slide is being edited and shapes are selected. Its tooltip text
 * comes from the shared resource assembly, not the design resources.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

[Command("SendToBack")]
public sealed class SendToBackCommand : BaseCommand
{
    internal SendToBackCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.SendToBack);
    }

    public override string Text
    {
        get
        {
            return Resources.SendToBackCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Zaldaren.Resources.Properties.Resources.SendToBackToolTip;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        if (EditingSlide)
        {
            // The slide is read once, before the undo group opens, and that same slide's shapes
            // are then reordered.
            ISlideBase slide = ProjectProvider.CurrentSlideBase;
            using (UndoManager.BeginUndoGrouping(Resources.SendToBackCommandTransactionName))
            {
                slide.Shapes.SendToBack();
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
