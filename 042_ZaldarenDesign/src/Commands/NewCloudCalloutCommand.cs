/*
 * Sets up the shared drawing-shape insertion flow to place a cloud callout shape. The constructor
 * is protected, and the pointerless variant derives from it and reuses its image and shape type.
 * No renderer kind is assigned, so ShapeRendererType keeps its default value.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Resources;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class NewCloudCalloutCommand : NewDrawingShapeCommand
{
    #region Constructors

    protected NewCloudCalloutCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;

        Image = StockResources.GetSharedImage(StockImages.CloudCalloutImage);
        ShapeType = typeof(CloudCalloutShape);
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewCloudCalloutCommandText;

    public override string ToolTipTitle => Resources.NewCloudCalloutCommandText;

    protected override string TransactionName => Resources.NewCloudCalloutCommandTransactionName;

    #endregion
}
