/*
 * The hyperlink style entry in the text styles menu, with no live preview and with parent
 * activation turned off. Its submenu adds a modify-hyperlink command before the entries the base
 * type adds.
 */
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

internal sealed class TextStyleHyperlinkRibbonMenuItem : TextStyleRibbonMenuItem
{
    protected override bool SupportsLivePreview => false;
    public TextStyleHyperlinkRibbonMenuItem(string title, ITextStyle textStyle, bool selected, bool modified) : base(title, textStyle, selected, modified, false, null, null)
    {
        EnableParentActivation = false;
    }

    protected override void BuildSubMenu(RibbonMenu subMenu)
    {
        subMenu.Items.Add(new RibbonTextStylesApplicationMenuItem(Commands.Command.GetCommand<TextStylesModifyHyperlinkCommand>(), this));
        base.BuildSubMenu(subMenu);
    }
}
