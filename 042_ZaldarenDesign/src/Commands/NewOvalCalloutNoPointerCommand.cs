/*
 * Inserts an oval callout without its pointer. It reuses the parent constructor's setup unchanged,
 * and OnAddShape lets the inherited insertion create the shape before switching the renderer's
 * ShowVertex flag off.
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

public sealed class NewOvalCalloutNoPointerCommand : NewOvalCalloutCommand
{
    #region Constructor

    private NewOvalCalloutNoPointerCommand()
    {
        // Special
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewOvalCalloutNoPointerCommandText;

    public override string ToolTipTitle => Resources.NewOvalCalloutNoPointerCommandText;

    protected override string TransactionName => Resources.NewOvalCalloutNoPointerCommandText;

    protected override void OnAddShape(StageOperationEventArgs e)
    {
        base.OnAddShape(e);

        if (e.Shape != null)
        {
            // Undo registration is off here, so the hidden vertex is part of the new shape's first
            // state rather than a separate step. The cast throws if the shape's renderer does not
            // implement ICalloutBaseShapeRenderer.
            using (CommandBase.UndoManager.DisableUndoRegistration())
            {
                ((ICalloutBaseShapeRenderer)e.Shape.Renderer!).ShowVertex = false;
            }
        }
    }
    #endregion
}
