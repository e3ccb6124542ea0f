/*
 * A plain text style entry for context menus, with no submenu and no live preview, never shown as
 * selected or modified. Activating it runs the supplied command with this item and its style, and
 * reports the activation as handled.
 */
using System.Drawing;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

internal sealed class TextStyleContextMenuItem : TextStyleRibbonMenuItem
{
    private readonly ITextStyle textStyle;
    private readonly ICommand command;

    protected override bool HasSubMenu => false;
    protected override bool SupportsLivePreview => false;

    public TextStyleContextMenuItem(ITextStyle textStyle, ICommand command, Color? defaultNotesForeColor, Color? defaultNotesBackColor) : base(textStyle.DisplayName, textStyle, false, false, false, defaultNotesForeColor, defaultNotesBackColor)
    {
        this.textStyle = textStyle;
        this.command = command;
    }

    protected override bool OnActivate(ActivateEventArgs e)
    {
        command.Execute(this, textStyle);
        return true;
    }
}
