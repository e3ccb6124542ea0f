/*
 * Configures insertion of a rounded rectangular callout and serves as the unsealed base of the
 * no-pointer variant, so its constructor is protected. The constructor sets Shortcut and Events to
 * None, then fills the inherited image, shape class and renderer kind. The overrides supply the
 * text, tooltip title and transaction name from resources.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class NewRoundedRectangularCalloutCommand : NewDrawingShapeCommand
{
    #region Constructor

    protected NewRoundedRectangularCalloutCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;

        Image = StockResources.GetSharedImage(StockImages.IconRoundedRectangleCallout);
        ShapeType = typeof(RoundedRectangularCalloutShape);
        ShapeRendererType = ShapeRendererType.RoundedRectangularCallout;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRoundedRectangularCalloutCommandText;

    public override string ToolTipTitle => Resources.NewRoundedRectangularCalloutCommandText;

    protected override string TransactionName => Resources.NewRoundedRectangularCalloutCommandTransactionName;

    #endregion
}
