/*
 * Asks the stage to size the selected shapes in the grow direction. OnUpdate requires at least two
 * selected shapes, each of which must allow sizing; any shape that cannot be sized disables the
 * command.
 */
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class GrowToLargestCommand : BaseCommand
{
    internal GrowToLargestCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.GrowToLargest);
    }

    public override string Text => Resources.GrowToLargestCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values) => Stage.SizeShapes(SizeDirection.Grow);

    protected override void OnUpdate()
    {
        Visible = true;
        // With one shape selected, Count is 1, so Enabled is false and the loop is skipped.
        Enabled = FormatterContext.Shapes.Count > 1;
        if (Enabled)
        {
            foreach (IShape shape in FormatterContext.Shapes)
            {
                if (shape.CanSize)
                {
                    continue;
                }

                Enabled = false;
                break;
            }
        }
    }
}
