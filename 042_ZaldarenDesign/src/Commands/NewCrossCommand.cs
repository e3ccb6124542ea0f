using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Ribbon command that draws a cross shape, or turns selected pictures into a cross outline.
/// </summary>
public sealed class NewCrossCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewCrossCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.CrossImage);
        ShapeType = typeof(CrossShape);
        ShapeRendererType = ShapeRendererType.Cross;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewCrossCommandText;

    public override string ToolTipTitle => Resources.NewCrossCommandToolTipTitle;

    protected override string TransactionName => Resources.NewCrossCommandTransactionName;

    #endregion
}
