/*
 * Adds the picture contrast button, whose popup offers contrast choices. Executing the button does
 * nothing. A choice resets the slide view, then sets the selected picture's contrast under a wait
 * cursor as one undo step. The button is enabled only when a project exists and a picture is
 * selected.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureContrastCommand : BaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Created lazily by Popup, with the selection handler attached once.
    /// </summary>
    PictureContrastRibbonPopup popup;

    internal RibbonPictureContrastCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ImageContrast_16x);
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
        // This starting value is replaced by the enabled test in OnUpdate.
        Enabled = true;
    }

    public override string Text => Properties.Resources.Contrast;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PictureContrastToolTip;

    protected override void OnExecute(params object[] values)
    {
        // intentionally empty
    }

    protected override void OnUpdate()
    {
        // Project-changed and selection-changed events trigger this refresh.
        Enabled = HasProject && FormatterContext.Picture != null;
        Visible = true;
    }

    void popup_PictureContrastSelected(object sender, PictureContrastEventArgs e)
    {
        // The slide view is reset first; a null SlideView skips it.
        SlideView?.Reset();
        using (new WaitCursor())
        {
            // The undo group makes each contrast choice a single undo step.
            using (UndoManager.BeginUndoGrouping(Properties.Resources.Contrast)) 
            {
                FormatterContext.PictureContrast = e.Contrast;
            }
        }
    }

    #region IRibbonPopupCommand Members
    
	public IRibbonPopup Popup
	{
		get
		{
			if (popup == null)
			{
				popup = new PictureContrastRibbonPopup();
				// The handler is attached only when the popup is created.
				popup.PictureContrastSelected += popup_PictureContrastSelected;
			}
			
			return popup;
		}
	}
	
	#endregion
	
    #region IDisposable Members
    
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The popup is released only on an explicit dispose, and only if it was ever opened.
        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
    
    #endregion
}
