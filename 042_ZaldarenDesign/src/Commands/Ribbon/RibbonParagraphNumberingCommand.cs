/*
 * Toggles numbering on the current paragraph through FormatterContext inside one undo group, after
 * refocusing the notes pane if needed. It offers a numbering popup, built on first access, whose
 * selection sets the numbering style and numbering. The selection runs under a wait cursor and
 * only when a slide is current. OnUpdate mirrors Numbered into Checked and picks the right-to-left
 * icon for right-to-left paragraphs. The popup is disposed after the base class.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that toggles numbering of the current paragraph.
/// </summary>
[Command("56B142F3-FD7C-4DCB-A085-E4824F33A0FC")]
public class RibbonParagraphNumberingCommand : RibbonFontBaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Cached popup; created and subscribed on first read of Popup, and cleared on Dispose.
    /// </summary>
    private NumberingRibbonPopup popup;

    /// <inheritdoc />
    protected internal RibbonParagraphNumberingCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.NumberedList16);
        QuickAccessKey = "N";
    }

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.RibbonParagraphNumberingCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphNumberingCommandTransactionName))
        {
            // Inverts the current value, so a second run turns numbering back off.
            FormatterContext.Numbered = !FormatterContext.Numbered;
        }
    }

    private void popup_NumberingFormatSelected(object sender, NumberingFormatEventArgs e)
    {
        OnNumberingFormatSelected(e);
    }

    /// <summary>
    /// Set the specified numbering format.
    /// </summary>
    protected virtual void OnNumberingFormatSelected(NumberingFormatEventArgs e)
    {
        using (new WaitCursor())
        {
            if (ProjectProvider.CurrentSlide is not null)
            {
                Stage.ReFocusNotesPaneIfNeeded();

                // This grouping uses UndoManager, whereas the bullet command's popup handler
                // groups through FormatterContext.
                using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphNumberingCommandTransactionName))
                {
                    FormatterContext.NumberingStyle = e.NumberingFormat.NumberingStyle;
                    // Only style and numbering are taken from the chosen format; its bullet
                    // character, font and picture are not applied here.
                    FormatterContext.Numbering = e.NumberingFormat.Numbering;
                }
            }
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Checked = FormatterContext.Numbered;
        // Only a RightToLeft value of true selects the right-to-left icon; null falls back to the
        // normal one.
        Image = StockResources.GetSharedImage(FormatterContext.RightToLeft == true ? StockImages.RightToLeftNumberedList16 : StockImages.NumberedList16);
    }

    /// <inheritdoc />
    public IRibbonPopup Popup
    {
        get
        {
            if (popup is null)
            {
                // Built with false, whereas the bullet command builds the same popup type with
                // true.
                popup = new NumberingRibbonPopup(false);
                popup.NumberingFormatSelected += popup_NumberingFormatSelected;
            }
            return popup;
        }
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && popup is not null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
