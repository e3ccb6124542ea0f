/*
 * Configures the command that inserts a not-equal equation shape. The internal constructor fills
 * the inherited Image, ShapeType and ShapeRendererType properties of NewDrawingShapeCommand, and
 * the three overrides return the display text, tooltip title and undo transaction name from the
 * design resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewNotEqualCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewNotEqualCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconNotEqual);
        ShapeType = typeof(NotEqualShape);
        ShapeRendererType = ShapeRendererType.NotEqual;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewNotEqualCommandText;

    public override string ToolTipTitle => Resources.NewNotEqualCommandToolTipTitle;

    protected override string TransactionName => Resources.NewNotEqualCommandTransactionName;

    #endregion
}
