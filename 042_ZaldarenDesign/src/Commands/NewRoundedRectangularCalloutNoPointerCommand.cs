/*
 * Inserts a rounded rectangular callout without its pointer. The parent constructor's setup is
 * reused as is, and OnAddShape lets the inherited insertion create the shape first, then switches
 * the renderer's ShowVertex flag off on that new shape.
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

public sealed class NewRoundedRectangularCalloutNoPointerCommand : NewRoundedRectangularCalloutCommand
{
    #region Constructor

    private NewRoundedRectangularCalloutNoPointerCommand()
    {
        // Special
    }
    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRoundedRectangularCalloutNoPointerCommandText;

    public override string ToolTipTitle => Resources.NewRoundedRectangularCalloutNoPointerCommandText;

    protected override string TransactionName => Resources.NewRoundedRectangularCalloutNoPointerCommandText;

    protected override void OnAddShape(StageOperationEventArgs e)
    {
        base.OnAddShape(e);

        if (e.Shape != null)
        {
            // Undo registration is off, so the hidden vertex is part of the shape's first state
            // rather than a separate step. The cast throws if the shape's renderer does not
            // implement ICalloutBaseShapeRenderer.
            using (CommandBase.UndoManager.DisableUndoRegistration())
            {
                ((ICalloutBaseShapeRenderer)e.Shape.Renderer).ShowVertex = false;
            }
        }
    }
    #endregion
}
