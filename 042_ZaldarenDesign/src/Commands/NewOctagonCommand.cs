/*
 * Specializes NewPolygonCommand for eight-sided shapes. The constructor sets the octagon image and
 * Sides to 8, and the inherited OnAddShape, RenderersEqual and picture-renderer logic all read
 * that count. The overrides here only supply the text, tooltip title and transaction name.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewOctagonCommand : NewPolygonCommand
{
    #region Constructor

    private NewOctagonCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconOctagon);
        Sides = 8;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewOctagonCommandText;

    public override string ToolTipTitle => Resources.NewOctagonCommandToolTipTitle;

    protected override string TransactionName => Resources.NewOctagonCommandTransactionName;

    #endregion
}
