/*
 * Toggles bullets on the current paragraph through the shared FormatterContext. It also offers a
 * numbering popup, built on first access, whose selection applies a whole numbering format.
 * OnExecute refocuses the notes pane if needed, cancels any live preview, and flips Bullet inside
 * one undo group. A popup selection shows a wait cursor and, when a slide is current, applies
 * style, numbering, bullet character and font, plus the picture if one is given. OnUpdate mirrors
 * Bullet into Checked and picks the right-to-left icon for right-to-left paragraphs. The popup is
 * disposed after the base class.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that toggles bullets of the current paragraph.
/// </summary>
[Command("24EDEC72-EA42-44B3-AE73-BB534CF471D3")]
public class RibbonParagraphBulletCommand : RibbonFontBaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Cached popup; created and subscribed on first read of Popup, and cleared on Dispose.
    /// </summary>
    private NumberingRibbonPopup popup;

    /// <inheritdoc />
    protected internal RibbonParagraphBulletCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.BulletedList16);
        QuickAccessKey = "U";
    }

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.RibbonParagraphBulletCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        Stage.ReFocusNotesPaneIfNeeded();
        LivePreview.CancelLivePreview();

        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphBulletCommandTransactionName))
        {
            // Inverts whatever FormatterContext reports for the selection, so a second run turns
            // bullets back off.
            FormatterContext.Bullet = !FormatterContext.Bullet;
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
            // Without a current slide the selection is ignored and only the wait cursor shows.
            if (ProjectProvider.CurrentSlide is not null)
            {
                Stage.ReFocusNotesPaneIfNeeded();

                // The grouping comes from FormatterContext here, not from UndoManager as in
                // OnExecute; all assignments below fall inside it.
                using (FormatterContext.BeginUndoGrouping(Resources.RibbonParagraphBulletCommandTransactionName))
                {

                    FormatterContext.NumberingStyle = e.NumberingFormat.NumberingStyle;
                    FormatterContext.Numbering = e.NumberingFormat.Numbering;
                    FormatterContext.BulletChar = e.NumberingFormat.BulletChar;
                    FormatterContext.BulletFont = e.NumberingFormat.BulletFont;
                    // A null picture leaves the existing bullet picture as it is, while character
                    // and font are always overwritten.
                    if (e.NumberingFormat.BulletPicture is not null)
                    {
                        FormatterContext.BulletPicture = e.NumberingFormat.BulletPicture;
                    }
                }
            }
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Checked = FormatterContext.Bullet;
        // RightToLeft is nullable; only true selects the right-to-left icon, and both null and
        // false give the normal one.
        Image = StockResources.GetSharedImage(FormatterContext.RightToLeft == true ? StockImages.RightToLeftBulletedList16 : StockImages.BulletedList16);
    }

    /// <inheritdoc />
    public IRibbonPopup Popup
    {
        get
        {
            if (popup is null)
            {
                // Built with true, whereas the numbering command builds the same popup type with
                // false.
                popup = new NumberingRibbonPopup(true);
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
