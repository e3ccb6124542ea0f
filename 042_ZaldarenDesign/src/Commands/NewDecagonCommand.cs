/*
 * Polygon insertion command fixed at ten sides, with its own stock image, labels and undo
 * transaction name. Everything else it inherits from NewPolygonCommand.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewDecagonCommand : NewPolygonCommand
{
    #region Constructors

    private NewDecagonCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.NDecagonImage);
        Sides = 10;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewDecagonCommandText;

    public override string ToolTipTitle => Resources.NewDecagonCommandToolTipTitle;

    protected override string TransactionName => Resources.NewDecagonCommandTransactionName;

    #endregion
}
