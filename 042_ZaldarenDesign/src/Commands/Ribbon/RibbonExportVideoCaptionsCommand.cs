using System;
using Zaldaren.Configuration;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Commands;
using IRibbonPopup = Windows.Forms.Ribbon.IRibbonPopup;
using RibbonPopup = Windows.Forms.Ribbon.RibbonPopup;

/// <summary>
/// Popup button for exporting captions; its state comes from the single and bulk export commands.
/// </summary>
public sealed class RibbonExportVideoCaptionsCommand : BaseCommand, IRibbonPopupCommand
{
    private RibbonPopup popup;

    /// <summary>
    /// The popup is created on first use and disposed with the command.
    /// </summary>
    public IRibbonPopup Popup => popup ??= new RibbonAccessibilityExportVideoCaptionsPopup();

    public override string Text
    {
        get
        {
            return Resources.RibbonExportTranslationMenuCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Resources.ClosedCaptionsExportToolTip;
        }
    }

    internal RibbonExportVideoCaptionsCommand()
    {
        Image = Zaldaren.Resources.Properties.Resources.ClosedCaptionExport;
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged |
                 ProjectEvent.CurrentLanguageChanged;

        // Also refreshes when captions change, since those changes raise no project event.
        closedCaptionsChangedSubscription = ApplicationDispatcher.Messages.ObserveOnCurrent<AssetMessages.ClosedCaptionsChanged>(true).Subscribe(_ => Update());
    }

    private readonly IDisposable closedCaptionsChangedSubscription;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
        {
            return;
        }

        // The subscription is always disposed here, because the constructor always creates it.
        closedCaptionsChangedSubscription.Dispose();
        popup?.Dispose();
        popup = null;
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        var singleExport = Command.GetCommand<RibbonAccessibilityExportVideoCaptionsCommand>();
        var bulkExport = Command.GetCommand<RibbonBulkExportAllCaptionsCommand>();

        // Both commands are updated first so that their states are current before they are read.
        singleExport.Update();
        bulkExport.Update();

        // Visibility uses bulkExport.Enabled rather than its Visible, so an enabled bulk export
        // alone keeps the button shown.
        Visible = singleExport.Visible || bulkExport.Enabled;
        Enabled = Visible && (singleExport.Enabled || bulkExport.Enabled);
    }
}
