/*
 * Ribbon entry for more drawing shapes that supplies only an image and the quick access key "SH".
 * Its text and tooltip are empty, execution does nothing, and each update keeps it visible.
 */
namespace Zaldaren.Design.Commands.Ribbon;

using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;

public sealed class RibbonDrawingShapesCommand : BaseCommand
{
    internal RibbonDrawingShapesCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.MoreShapes);
        QuickAccessKey = "SH";
    }

    public override string Text
    {
        get
        {
            return string.Empty;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return string.Empty;
        }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;
        return;
    }
}
