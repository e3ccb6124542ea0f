/*
 * Specialises the font colour popup for text highlighting. Outside design mode it adds a "no
 * colour" menu item, and it answers with the highlight eyedropper command.
 */
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class FontHighlightRibbonPopup : FontColorRibbonPopup
{
    protected override void InitializeComponent()
    {
        base.InitializeComponent();

        if (!IDE.DesignMode)
        {
            Menu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("FontHighlightColorNone"), "NoColor", false));
        }
    }

    protected override Zaldaren.Windows.Forms.ICommand GetEyeDropperCommandInstance()
    {
        return Zaldaren.Design.Commands.Command.GetCommand("EyeDropperHighlightColor");
    }

    public FontHighlightRibbonPopup(string context) : base(context)
    {
    }
}
