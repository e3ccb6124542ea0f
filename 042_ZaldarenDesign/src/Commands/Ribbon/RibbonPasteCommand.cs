/*
 * Adds a ribbon split-button form of the shared paste command, with a lazily created paste-options
 * popup. Pasting itself is left to the PasteCommand base. The extra project events make the base
 * refresh its enabled state when the view, slide, clipboard or mode changes. Dispose releases the
 * popup after the base has run.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPasteCommand : PasteCommand, IRibbonPopupCommand
{
    private RibbonPopup popup;
    
    protected RibbonPasteCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.PasteClipboard_32x);
            
        // The compound assignment keeps whatever events the base constructor already registered
        // and adds these four.
        Events |= ProjectEvent.ViewChanged |
                  ProjectEvent.CurrentSlideChanged |
                  ProjectEvent.ClipboardChanged |
                  ProjectEvent.ModeChanged;

        // The button starts disabled, and the first update decides whether pasting is possible.
        Enabled = false;
        
        QuickAccessKey = "V";
    }
    
    public override string Text => Properties.Resources.RibbonPasteCommandText;
    
    protected override void OnExecute(params object[] values)
    {
        // The call passes no arguments, so the values given to this method do not reach the base.
        base.OnExecute();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // This runs after the base update, so its result replaces any visibility the base set
        // while the base's enabled state is kept.
        Visible = true;
    }

    #region IRibbonPopupCommand Members
    
    /// <summary>
    /// The popup is created on first access and the same instance is reused until Dispose clears
    /// it.
    /// </summary>
    public IRibbonPopup Popup => popup ??= new PasteOptionsRibbonPopup();
    
    #endregion
    
    #region IDisposable Members
        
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
}
