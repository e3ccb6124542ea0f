/*
 * Polygon insertion command fixed at twelve sides, with its own stock image, labels and undo
 * transaction name. Everything else it inherits from NewPolygonCommand.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewDodecagonCommand : NewPolygonCommand
{
    #region Constructors

    private NewDodecagonCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.NDodecagonImage);
        Sides = 12;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewDodecagonCommandText;

    public override string ToolTipTitle => Resources.NewDodecagonCommandToolTipTitle;

    protected override string TransactionName => Resources.NewDodecagonCommandTransactionName;

    #endregion
}
