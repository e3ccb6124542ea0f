/*
 * Inserts a cloud callout through its base command, then hides the callout's pointer vertex. It
 * uses its own labels and undo transaction name.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Callouts;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewCloudCalloutNoPointerCommand : NewCloudCalloutCommand
{
    #region Constructors

    private NewCloudCalloutNoPointerCommand()
    {
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.NewCloudCalloutNoPointerCommandText;

    public override string ToolTipTitle => Resources.NewCloudCalloutNoPointerCommandText;

    protected override string TransactionName => Resources.NewCloudCalloutNoPointerCommandTransactionName;

    #endregion

    #region Methods

    protected override void OnAddShape(StageOperationEventArgs e)
    {
        base.OnAddShape(e);

        // This is skipped when the base created no shape. Otherwise the renderer must implement
        // ICalloutBaseShapeRenderer, or the cast throws. Hiding the vertex runs with undo
        // registration disabled, so it is not a separate undo entry.
        if (e.Shape != null)
            using (UndoManager.DisableUndoRegistration())
            {
                ((ICalloutBaseShapeRenderer) e.Shape.Renderer).ShowVertex = false;
            }
    }

    #endregion
}
