/*
 * A submenu entry under a text style item that runs a style command against that parent's style.
 * When asked, it also drives the parent's live preview while hovered. The constructor copies the
 * parent's style, so Update and Execute act on the style the parent held when this item was built.
 * OnAddedToHost lets the command set its visibility and tooltip before the base class adds the
 * item.
 */
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

internal sealed class RibbonTextStylesApplicationMenuItem : RibbonMenuItem
{
    private readonly ITextStyle textStyle;
    private readonly ITextStylesMenuCommand textStylesMenuCommand;
    private readonly TextStyleRibbonMenuItem parentItem;
    private readonly bool livePreviewParent;
    internal RibbonTextStylesApplicationMenuItem(ITextStylesMenuCommand command, TextStyleRibbonMenuItem parentItem, bool livePreviewParent = false)
        : base(command, string.Empty)
    {
        textStylesMenuCommand = command;
        textStyle = parentItem.TextStyle;
        this.parentItem = parentItem;
        this.livePreviewParent = livePreviewParent;
    }

    protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
    {
        // Non-empty text is measured with the theme's default font through the GDI helper, not
        // with the font passed in. Empty text falls back to the base measurement, still using that
        // font.
        return text.Length > 0 ? gdi32.CalcTextSize(graphics, text, MetroTheme.DefaultFont) : base.MeasureText(graphics, text, MetroTheme.DefaultFont, textFormat);
    }

    protected override void ExecuteCommand() => Command?.Execute(this, textStyle);

    protected override void OnAddedToHost(SandRibbonControlBase hostControl)
    {
        textStylesMenuCommand.Update(textStyle, parentItem.ConsistentSelection);
        base.OnAddedToHost(hostControl);
    }

    protected override void OnHotChanged(HotStateChangeType changeType)
    {
        base.OnHotChanged(changeType);
        // The preview is shown only while this item is hot and flagged as a preview parent. Every
        // other hot change, including losing hot state, hides the parent's preview.
        if (Hot && livePreviewParent)
        {
            UI.Ribbon.LivePreview.ShowLivePreview(parentItem, changeType == HotStateChangeType.Activates);
            return;
        }
        UI.Ribbon.LivePreview.HideLivePreview(parentItem);
    }
}
