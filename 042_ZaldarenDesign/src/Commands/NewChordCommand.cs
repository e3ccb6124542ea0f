/*
 * Sets up the shared drawing-shape insertion flow to place a chord shape. The constructor picks
 * the image, the shape type and the renderer kind, and the overrides name the labels and the undo
 * transaction.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewChordCommand : NewDrawingShapeCommand
{
    #region Constructors

    internal NewChordCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ChordImage);
        ShapeType = typeof(ChordShape);
        // The base class maps this kind to a renderer type for gallery Picture and Change actions.
        ShapeRendererType = ShapeRendererType.Chord;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewChordCommandText;

    public override string ToolTipTitle => Resources.Chord;

    protected override string TransactionName => Resources.NewChordCommandTransactionName;

    #endregion
}
