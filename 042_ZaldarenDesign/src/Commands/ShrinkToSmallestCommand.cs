/*
 * Resizes the selected shapes in the shrink direction through the stage. The command is enabled
 * only when at least two shapes are selected and each of them can be sized.
 */
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public sealed class ShrinkToSmallestCommand : BaseCommand {
    internal ShrinkToSmallestCommand() {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage( StockImages.FitToSize);
    }

    public override string Text => Properties.Resources.ShrinkToSmallestCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values) {
        Stage.SizeShapes(SizeDirection.Shrink);
    }

    protected override void OnUpdate() {
        Visible = true;
        // A count of 1 or 0 gives false here and skips the loop, since there is nothing to
        // compare.
        Enabled = FormatterContext.Shapes.Count > 1;
        if (Enabled) {
            foreach (IShape shape in FormatterContext.Shapes) {
                if (!shape.CanSize) {
                    Enabled = false;
                    break;
                }
            }
        }
    }
}
