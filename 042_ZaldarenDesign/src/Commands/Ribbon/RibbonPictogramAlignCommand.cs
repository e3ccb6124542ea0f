/*
 * Adds a ribbon button that opens a popup of pictogram alignment choices. The command does nothing
 * when executed. It is always visible and enabled. The popup is created on first use and disposed
 * along with the command.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictogramAlignCommand : BaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Null until Popup is first read, and set back to null in Dispose.
    /// </summary>
    private RibbonPopup popup;

    internal RibbonPictogramAlignCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AlignStyle_16x);
        QuickAccessKey = "AT";
    }

    public override string Text => Properties.Resources.AlignIcon;

    public override string ToolTipTitle => Properties.Resources.AlignIconToolTipTitle;

    #region IRibbonPopupCommand Members

    /// <summary>
    /// The popup is created lazily, so one that is never opened is never built.
    /// </summary>
    public IRibbonPopup Popup => popup ??= new PictogramAlignRibbonPopup();

    #endregion

    /// <summary>
    /// The action is taken from the popup, so executing the button itself has nothing to do.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
        // intentionally empty
    }
        
    #region IDisposable Members
        
    /// <summary>
    /// The base is disposed first; the popup is released only on an explicit dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
        
    #endregion

    /// <summary>
    /// This ignores project and selection state, so the button stays available at all times.
    /// </summary>
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }
}
