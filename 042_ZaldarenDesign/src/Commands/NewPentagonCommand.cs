/*
 * Specializes NewPolygonCommand for five-sided shapes. The constructor sets the pentagon image and
 * Sides to 5, which matches the property's default but is set explicitly. The inherited polygon
 * logic uses that count when it builds shapes and matches renderers.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewPentagonCommand : NewPolygonCommand
{
    #region Constructor

    private NewPentagonCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconPentagon);
        Sides = 5;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewPentagonCommandText;

    public override string ToolTipTitle => Resources.NewPentagonCommandToolTipTitle;

    protected override string TransactionName => Resources.NewPentagonCommandTransactionName;

    #endregion
}
