using Zaldaren.Design.Properties;
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents the shape styles chunk command.
/// </summary>
public abstract class RibbonChunkShapeStylesCommandBase : RibbonChunkCommand
{
    /// <summary>
    /// Shared setup for the shape, check, radio and button style groups.
    /// </summary>
    protected RibbonChunkShapeStylesCommandBase()
    {
        Image = StockResources.GetSharedImage(StockImages.Gear);
        QuickAccessKey = "O";
    }
    /// <summary>
    /// Gets the text associated with this command.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Resources.ShapeStyles;

    public override string ToolTipTitle => Resources.ShapeStylesToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        // Without selected shapes the Format Shape dialog is not opened.
        if(FormatterContext.Shapes.Count > 0)
        {
            FormatShape.Show();
        }
    }
}
