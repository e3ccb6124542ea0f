/*
 * Exposes line spacing only through a popup, created on first read of Popup and disposed after the
 * base class. There is no OnExecute override. OnUpdate keeps the base enablement only when
 * FormatterContext supports the line-spacing paragraph style.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that controls line spacing of the current paragraph.
/// </summary>
[Command("78CBBAAE-6762-487D-919A-4ED4B0252392")]
public sealed class RibbonParagraphLineSpacingCommand : RibbonFontBaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Typed as the base popup class; it holds a LineSpacingRibbonPopup once Popup has been read.
    /// </summary>
    private RibbonPopup popup;

    /// <inheritdoc />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated")]
    internal RibbonParagraphLineSpacingCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.LineSpacing16);
        QuickAccessKey = "K";
    }

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.RibbonParagraphLineSpacingCommandToolTipTitle;

    /// <inheritdoc />
    public IRibbonPopup Popup => popup ?? (popup = new LineSpacingRibbonPopup());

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

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Both conditions must hold; the base result is kept first, so a command already disabled
        // stays disabled.
        Enabled = Enabled && FormatterContext.SupportsParagraphStyle(EditorParagraphStyle.LineSpacing);
    }
}
