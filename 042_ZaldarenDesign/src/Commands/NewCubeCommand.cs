using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Ribbon command that draws a cube shape, or turns selected pictures into a cube outline.
/// </summary>
public sealed class NewCubeCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewCubeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.CubeImage);
        ShapeType = typeof(CubeShape);
        ShapeRendererType = ShapeRendererType.Cube;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewCubeCommandText;

    public override string ToolTipTitle => Resources.NewCubeCommandToolTipTitle;

    protected override string TransactionName => Resources.NewCubeCommandTransactionName;

    #endregion
}
