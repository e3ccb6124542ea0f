/*
 * Configures the command that inserts a rectangle with two diagonally opposite rounded corners.
 * The internal constructor sets the inherited image, the RoundDiagonalCornerShape class and the
 * matching renderer kind, and the three overrides return the display text, tooltip title and undo
 * transaction name from the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRoundDiagonalCornerRectangleCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewRoundDiagonalCornerRectangleCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconRoundDiagonalCornerRectangle);
        ShapeType = typeof(RoundDiagonalCornerShape);
        ShapeRendererType = ShapeRendererType.RoundDiagonalCorner;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRoundDiagonalCornerRectangleCommandText;

    public override string ToolTipTitle => Resources.NewRoundDiagonalCornerRectangleCommandToolTipTitle;

    protected override string TransactionName => Resources.NewRoundDiagonalCornerRectangleCommandTransactionName;

    #endregion
}
