/*
 * Ribbon text box button that reuses the new-text-box command's execution and update logic. It
 * adds its own image, the quick access key "X", a label and a tooltip.
 */
namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

public sealed class RibbonDrawingToolsTextbox : NewTextBoxCommand
{
    internal RibbonDrawingToolsTextbox()
    {
        Image = StockResources.GetSharedImage(StockImages.RibbonDrawingToolTextbox);
        QuickAccessKey = "X";
    }

    public override string Text
    {
        get
        {
            return Resources.TextBox;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Zaldaren.Resources.Properties.Resources.InsertTextBoxToolTip;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }

    protected override void OnUpdate()
    {
        // The base update runs first, and visibility is then forced on whatever the base update
        // set.
        base.OnUpdate();
        Visible = true;
        return;
    }
}
