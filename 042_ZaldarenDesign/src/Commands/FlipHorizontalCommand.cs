/*
 * Flips the selected shapes horizontally as one undoable step, with live preview on the ribbon.
 * Execution skips shapes that cannot rotate. The update step, however, enables the command only
 * when the selection is non-empty and every shape can rotate.
 */
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands;

public sealed class FlipHorizontalCommand : BaseCommand, ILivePreview
{
    internal FlipHorizontalCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.FlipHorizontalShape32);
    }

    public override string Text
    {
        get { return Design.Properties.Resources.FlipHorizontalCommandText; }
    }

    public override string? ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected override void OnExecute(params object?[]?values)
    {
        System.Collections.Generic.IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
        // Grouping under one transaction makes the whole flip a single undo step. BeginUpdate
        // batches the slide changes until the scope ends.
        using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.FlipObjectTransactionName))
        using (ProjectProvider.CurrentSlideBase.BeginUpdate())
        {
            foreach (IShape shape in shapes)
            {
                if (!shape.CanRotate)
                {
                    continue;
                }

                // Each shape is recorded in the undo group before it is flipped.
                undoGroup.Add(shape);
                shape.FlipHorizontal();
            }
        }

        // Sent after both scopes close, so listeners see the finished flip.
        Project.NotifyShapeMoved(shapes, Zaldaren.Drawing.Imaging.MoveReason.PropertyEdit);
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = FormatterContext.Shapes.Count > 0;
        if (!Enabled)
        {
            return;
        }

        // A single shape that cannot rotate disables the command for the whole selection.
        foreach (IShape shape in FormatterContext.Shapes)
        {
            if (!shape.CanRotate)
            {
                Enabled = false;
                return;
            }
        }
    }

    #region ILivePreview

    public RibbonLivePreviewOperation GetOperation(LivePreviewEventArgs e)
    {
        // The preview flips the current selection without committing any change.
        return new ShapeLivePreviewOperation(e, FormatterContext.Shapes, RotatePreview.FlipHorizontal);
    }

    #endregion
}
