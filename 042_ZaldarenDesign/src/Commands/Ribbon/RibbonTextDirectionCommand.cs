/*
 * Text direction drop-down built on the font base command. Its popup is created on first access.
 * Before the popup opens, any pending edit in the slide view is committed. The command is enabled
 * only when the base command allows it and the formatter supports the text direction paragraph
 * style. Disposing the command also disposes the popup.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTextDirectionCommand : RibbonFontBaseCommand, IRibbonPopupCommand
{
    private RibbonPopup? popup;

    internal RibbonTextDirectionCommand()
    {
        Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.RBT);
        QuickAccessKey = "TD";
    }

    public override string Text => Properties.Resources.TextDirection;

    public override string ToolTipTitle => Properties.Resources.RibbonTextDirectionCommandToolTipTitle;

    public IRibbonPopup Popup
    {
        get
        {
            if (popup == null)
            {
                popup = new TextDirectionRibbonPopup();
                // Only BeforePopup is wired here; the chosen direction is handled by the popup
                // itself.
                popup.BeforePopup += popup_BeforePopup;
            }
            return popup;
        }
    }

    void popup_BeforePopup(object? sender, Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        if (SlideView != null)
        {
            // Committing before the popup opens means the popup works on the slide's committed
            // state. Nothing is committed when there is no slide view.
            SlideView.Commit(false, true);
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (popup != null)
            {
                popup.Dispose();
                // The field is cleared so that a later read of Popup does not return the disposed
                // popup.
                popup = null;
            }
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // This narrows the base Enabled value, so both the font base conditions and support for
        // text direction must hold.
        Enabled = Enabled && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsParagraphStyle(Windows.Forms.Spelling.EditorParagraphStyle.TextDirection);
    }
}
