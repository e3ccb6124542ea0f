/*
 * Adds the picture brightness button, whose popup offers brightness choices. Executing the button
 * itself does nothing. A choice made in the popup resets the slide view, then sets the selected
 * picture's brightness under a wait cursor inside one undo group. The button is enabled only when
 * a project exists and a picture is selected.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureBrightnessCommand : BaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Created on the first read of Popup, with the selection handler attached once.
    /// </summary>
    PictureBrightnessRibbonPopup popup;

    internal RibbonPictureBrightnessCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ImageBrightnessDown_16x);
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
        // OnUpdate overwrites this initial value with the real test on the first refresh.
        Enabled = true;
    }

    public override string Text => Properties.Resources.Brightness;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PictureBrightnessToolTip;

    protected override void OnExecute(params object[] values)
    {
        // intentionally empty
    }

    protected override void OnUpdate()
    {
        // These are the conditions for enabling; the project-changed and selection-changed events
        // trigger this refresh.
        Enabled = HasProject && FormatterContext.Picture != null;
        Visible = true;
    }

    void popup_PictureBrightnessSelected(object sender, PictureBrightnessEventArgs e)
    {
        // The view is reset before the change, and a null SlideView skips the reset.
        SlideView?.Reset();
        using (new WaitCursor())
        {
            // The undo group makes each brightness choice a single undo step.
            using (UndoManager.BeginUndoGrouping(Properties.Resources.Brightness)) 
            { 
                FormatterContext.PictureBrightness = e.Brightness;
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
				popup = new PictureBrightnessRibbonPopup();
				// The handler is attached only when the popup is created, so repeated reads never
				// add it twice.
				popup.PictureBrightnessSelected += popup_PictureBrightnessSelected;
			}
			
			return popup;
		}
	}
	
	#endregion
	
    #region IDisposable Members
	/// <summary>
	/// Releases the unmanaged resources used by the RibbonPictureBrightnessCommand and optionally releases the
	/// managed resources.
	/// </summary>
	/// <param name="disposing">
	/// <c>true</c> to release both managed and unmanaged resources;
	/// <c>false</c> to release only unmanaged resources.
	/// </param>
    protected override void Dispose(bool disposing)
    {
        // The base is disposed first, and the popup after it.
        base.Dispose(disposing);

        // The popup is released only on an explicit dispose; it is null if the popup was never
        // opened.
        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
    
    #endregion
}
