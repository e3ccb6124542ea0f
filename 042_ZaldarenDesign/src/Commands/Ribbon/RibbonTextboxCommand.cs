/*
 * Ribbon button for inserting a text box, with its own image, access key, label and tooltip. It
 * runs the base command and is always visible.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTextboxCommand : NewTextBoxCommand
{
    internal RibbonTextboxCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Textbox2png);
        QuickAccessKey = "X";
    }

    public override string Text => Properties.Resources.TextNewLineBox;

    public override string? ToolTipTitle => Resources.Properties.Resources.InsertTextBoxToolTip;

    protected override void OnExecute(params object?[] values)
    {
        // The base is called with no arguments, so the incoming values are dropped.
        base.OnExecute();
    }

    protected override void OnUpdate()
    {
        // The base update keeps its Enabled logic; only Visible is forced on afterwards.
        base.OnUpdate();
        Visible = true;
    }
}
