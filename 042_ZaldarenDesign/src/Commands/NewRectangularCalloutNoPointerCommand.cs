/*
 * Inserts a rectangular callout without its pointer. It keeps the parent constructor's setup
 * unchanged, and OnAddShape lets the inherited insertion create the shape before switching the
 * renderer's ShowVertex flag off.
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

public sealed class NewRectangularCalloutNoPointerCommand : NewRectangularCalloutCommand
{
    #region Constructor

    private NewRectangularCalloutNoPointerCommand()
    {
        // Special
    }
    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRectangularCalloutNoPointerCommandText;

    public override string ToolTipTitle => Resources.NewRectangularCalloutNoPointerCommandText;

    protected override string TransactionName => Resources.NewRectangularCalloutNoPointerCommandText;


    protected override void OnAddShape(StageOperationEventArgs e)
    {
        base.OnAddShape(e);

        if (e.Shape != null)
        {
            // With undo registration off, hiding the vertex belongs to the new shape's first state
            // rather than being a separate step. The cast throws if the shape's renderer does not
            // implement ICalloutBaseShapeRenderer.
            using (CommandBase.UndoManager.DisableUndoRegistration())
            {
                ((ICalloutBaseShapeRenderer)e.Shape.Renderer).ShowVertex = false;
            }
        }
    }

    #endregion
}
