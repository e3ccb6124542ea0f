using Zaldaren.Design.Properties;
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents the shape styles chunk command.
/// </summary>
public sealed class RibbonChunkShapeStylesCommand : RibbonChunkCommand
{
    /// <summary>
    /// Unlike the other groups, it is made visible at construction and uses the Gear image.
    /// </summary>
    internal RibbonChunkShapeStylesCommand()
    {
        Visible = true;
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
