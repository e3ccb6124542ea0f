/*
 * Configures the command that inserts a plaque shape. The internal constructor sets the inherited
 * Image, ShapeType and ShapeRendererType properties of NewDrawingShapeCommand, and the three
 * overrides return the display text, tooltip title and undo transaction name from the design
 * resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewPlaqueCommand : NewDrawingShapeCommand
{
    #region Constructor

    internal NewPlaqueCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconPlaque);
        ShapeType = typeof(PlaqueShape);
        ShapeRendererType = ShapeRendererType.Plaque;
    }
    #endregion

    #region Command Implementions

    public override string Text => Resources.NewPlaqueCommandText;

    public override string ToolTipTitle => Resources.NewPlaqueCommandToolTipTitle;

    protected override string TransactionName => Resources.NewPlaqueCommandTransactionName;

    #endregion
}
