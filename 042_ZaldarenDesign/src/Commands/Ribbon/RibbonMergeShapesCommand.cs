/*
 * Ribbon button that opens the merge-shapes popup. The popup is created on the first read of Popup
 * and reused after that. The button is always visible and is enabled only when
 * RibbonMergeShapesBaseCommand.CanMerge returns true.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMergeShapesCommand : RibbonShapeBaseCommand, IRibbonPopupCommand, ICommand
{
    private RibbonPopup popup;

    public override string Text => Zaldaren.Design.Properties.Resources.MergeShapesCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.MergeShapesCommandToolTipTitle;

    /// <summary>
    /// Creates the popup on first access and caches it in the field, so Dispose only has something
    /// to release once the popup has been requested.
    /// </summary>
    public IRibbonPopup Popup => popup ?? (popup = new RibbonMergeShapesPopup());

    public RibbonMergeShapesCommand()
    {
        base.QuickAccessKey = "M";
        base.Image = Zaldaren.Resources.StockResources.GetSharedImage(StockImages.MergeShapesCommandImage);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        base.Enabled = RibbonMergeShapesBaseCommand.CanMerge();
        base.Visible = true;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // With disposing false, only the base cleanup runs and the managed popup is left alone.
        if (!disposing)
        {
            return;
        }
        if (popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
