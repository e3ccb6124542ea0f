/*
 * Configures insertion of an oval callout shape and serves as the unsealed base of the no-pointer
 * variant, so its constructor is protected. The constructor sets Shortcut and Events to None, then
 * fills the inherited image, shape class and renderer kind. The overrides supply the text, tooltip
 * title and transaction name from resources.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class NewOvalCalloutCommand : NewDrawingShapeCommand
{
    #region Constructor

    protected NewOvalCalloutCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;

        Image = StockResources.GetSharedImage(StockImages.IconOvalCallout);
        ShapeType = typeof(OvalCalloutShape);
        ShapeRendererType = ShapeRendererType.OvalCallout;
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewOvalCalloutCommandText;

    public override string ToolTipTitle => Resources.NewOvalCalloutCommandText;

    protected override string TransactionName => Resources.NewOvalCalloutCommandTransactionName;

    #endregion
}
