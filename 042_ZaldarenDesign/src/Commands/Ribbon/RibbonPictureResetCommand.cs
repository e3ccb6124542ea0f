/*
 * Adds the reset-picture split button. Clicking it resets the slide view, then resets the selected
 * picture inside one undo group under a wait cursor. A lazily created popup offers further reset
 * choices. The button is enabled only when a project exists and a picture is selected.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureResetCommand : BaseCommand, IRibbonPopupCommand
{
    private RibbonPopup popup;

    internal RibbonPictureResetCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
        Image = StockResources.GetSharedImage(StockImages.ResetPicture_16x);
        QuickAccessKey = "Q";
    }

    public override string Text => Properties.Resources.PictureResetText;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PictureResetToolTip;

    protected override void OnExecute(params object[] values)
    {
        // The view is reset before the undo group is opened; a null SlideView skips this.
        SlideView?.Reset();
            
        // The undo group makes the whole reset a single undo step.
        using (UndoManager.BeginUndoGrouping(Properties.Resources.PictureResetText)) 
        {
            using (new WaitCursor())
            {
                FormatterContext.ResetPicture(false);
            }
        }
    }

    protected override void OnUpdate()
    {
        // This is refreshed on project-changed and selection-changed events.
        Enabled = HasProject && FormatterContext.Picture != null;
        Visible = true;
    }

    #region IRibbonPopupCommand Members
        
    /// <summary>
    /// The popup is created on first access and reused until Dispose clears it.
    /// </summary>
    public IRibbonPopup Popup => popup ??= new ResetPictureRibbonPopup();

    #endregion
        
    #region IDisposable Members
        
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The popup is released only on an explicit dispose, and only if it was ever created.
        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
        
    #endregion
}
