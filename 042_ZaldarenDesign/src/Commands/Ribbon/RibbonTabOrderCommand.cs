/*
 * Opens a modal tab-order dialog for the current slide and then refreshes the accessibility
 * alt-text checkbox command. The command is usable only with an open project, a current slide base
 * and a stage, and only outside the master slide view. It is hidden whenever it is disabled.
 */
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabOrderCommand : BaseCommand
{
    protected RibbonTabOrderCommand()
    {
        Image = Resources.StockResources.GetSharedImage(StockImages.TabOrderpng);
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "T";
        Enabled = false;
    }

    public override string Text => Resources.Properties.Resources.TabOrder;

    public override string? ToolTipTitle => Resources.Properties.Resources.TabOrderToolTip;

    protected override void OnExecute(params object?[] values)
    {
        using TabOrderDialog tabOrderDialog = new();
        // The dialog is loaded from CurrentSlide and is disposed by the using declaration when
        // OnExecute ends.
        tabOrderDialog.LoadTabOrder(ProjectProvider.CurrentSlide);
        tabOrderDialog.ShowDialog();
        // The alt-text checkbox command is updated after the dialog closes, because editing the
        // tab order may affect its state.
        Command.GetCommand<RibbonAccessibilityAltTextCheckboxCommand>().Update(null);
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentSlideBase != null && Stage != null &&
                  (View != ZaldarenView.MasterSlideView);
        // Visible mirrors Enabled, so the button disappears rather than showing greyed out.
        Visible = Enabled;
    }
}
