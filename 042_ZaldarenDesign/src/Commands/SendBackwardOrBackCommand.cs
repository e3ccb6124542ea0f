/*
 * Calls SendToBack on the current slide's shapes while a slide is being edited. The command is
 * shown and enabled only when a slide base exists and the formatter context allows z-order
 * changes.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

[Command("SendBackwardOrBack")]
public class SendBackwardOrBackCommand : BaseCommand
{
    protected SendBackwardOrBackCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.SendToBack);
    }

    public override string Text
    {
        get
        {
            return Resources.SendBackwardOrBackCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return string.Empty;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        if (EditingSlide)
        {
            ProjectProvider.CurrentSlideBase.Shapes.SendToBack();
        }
    }

    protected override void OnUpdate()
    {
        // Enabled mirrors Visible, so the entry is either usable or not shown at all.
        Visible = ProjectProvider.CurrentSlideBase != null && FormatterContext.CanChangeZOrder;
        Enabled = Visible;
    }
}
