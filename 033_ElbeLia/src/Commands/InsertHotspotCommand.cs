using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;
namespace ElbeLia.Commands;

/// <summary>
/// Ribbon button that opens the hotspot popup. OnExecute does nothing, so the hotspot choices are
/// made through the popup's own items.
/// </summary>
public sealed class InsertHotspotCommand : BaseCommand, IRibbonPopupCommand
{
    private HotSpotRibbonPopup popup;

    internal InsertHotspotCommand()
    {
        Events = ProjectEvent.None;
        Image = StockResources.GetSharedImage(StockImages.HotSpotInteractionInsert);
        // Update is re-run after project initialisation and whenever a shape state changes,
        // because the enabled rule depends on whether a shape state is open.
        Events = ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
    }

    public override string Text => Properties.Resources.AndHotspotNewLine;

    public override string ToolTipTitle => Properties.Resources.InsertHotSpotToolTip;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }

    #region IRibbonPopupCommand Members

    /// <summary>
    /// The popup is created on first access and kept for reuse. Dispose releases it and clears the
    /// field.
    /// </summary>
    public IRibbonPopup Popup => popup ??= new HotSpotRibbonPopup();

    #endregion

    protected override void OnUpdate()
    {
        Visible = true;
        // While a shape state is open in the editor, the button stays visible but disabled.
        // Otherwise it is enabled only while a slide is being edited.
        if (ProjectProvider.CurrentSlideBase is IShapeState)
        {
            Enabled = false;
            return;
        }

        Enabled = EditingSlide;
    }

    protected override void OnExecute(params object[] values)
    {

    }
}
