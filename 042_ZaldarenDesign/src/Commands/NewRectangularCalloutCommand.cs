/*
 * Configures insertion of a rectangular callout and serves as the unsealed base of the no-pointer
 * variant, so its constructor is protected. The constructor sets Shortcut and Events to None, then
 * fills the inherited image, shape class and renderer kind. The overrides supply text, tooltip
 * title and transaction name.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class NewRectangularCalloutCommand : NewDrawingShapeCommand
{
    #region Constructor

    protected NewRectangularCalloutCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;

        Image = StockResources.GetSharedImage(StockImages.IconRectangleCallout);
        ShapeType = typeof(RectangularCalloutShape);
        ShapeRendererType = ShapeRendererType.RectangularCallout;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRectangularCalloutCommandText;

    public override string ToolTipTitle => Resources.NewRectangularCalloutCommandText;

    protected override string TransactionName => Resources.NewRectangularCalloutCommandTransactionName;

    #endregion
}
