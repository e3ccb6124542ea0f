/*
 * Configures the command that inserts a rectangle whose rounded corners share one side. The
 * internal constructor sets the inherited image, the RoundSameSideCornerShape class and the
 * matching renderer kind, and the three overrides return the display text, tooltip title and undo
 * transaction name from the design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRoundSameSideCornerRectangleCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewRoundSameSideCornerRectangleCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconRoundSameSiderCornerRectangle);
        ShapeType = typeof(RoundSameSideCornerShape);
        ShapeRendererType = ShapeRendererType.RoundSameSideCorner;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRoundSameSideCornerRectangleCommandText;

    public override string ToolTipTitle => Resources.NewRoundSameSideCornerRectangleCommandToolTipTitle;

    protected override string TransactionName => Resources.NewRoundSameSideCornerRectangleCommandTransactionName;

    #endregion
}
