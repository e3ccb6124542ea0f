/*
 * Configures the command that inserts a rectangle with a single rounded corner. The internal
 * constructor sets the inherited image, the RoundSingleCornerShape class and the matching renderer
 * kind, and the three overrides return the display text, tooltip title and undo transaction name
 * from the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRoundSingleCornerRectangleCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewRoundSingleCornerRectangleCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconRoundSingleCornerRectangle);
        ShapeType = typeof(RoundSingleCornerShape);
        ShapeRendererType = ShapeRendererType.RoundSingleCorner;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRoundSingleCornerRectangleCommandText;

    public override string ToolTipTitle => Resources.NewRoundSingleCornerRectangleCommandToolTipTitle;

    protected override string TransactionName => Resources.NewRoundSingleCornerRectangleCommandTransactionName;
    #endregion

}
