/*
 * Flips the formatter's selected shapes vertically as one undoable step and offers a live preview
 * of the same flip. OnExecute records each rotatable shape in an undo group before flipping it
 * inside a slide update block, then reports the move for the whole selection. OnUpdate enables the
 * command only when at least one shape is selected and every selected shape can rotate.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class FlipVerticalCommand : BaseCommand, ILivePreview
{
    internal FlipVerticalCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.FlipVertical);
    }

    public override string Text => Resources.FlipVerticalCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
        // The undo group is opened before the slide update block, so the update block is disposed
        // first and the group then closes with every flipped shape added.
        using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.FlipObjectTransactionName))
        {
            using var __ = ProjectProvider.CurrentSlideBase.BeginUpdate();
            foreach (IShape shape in shapes)
            {
                // Shapes that cannot rotate are skipped without error, so in a mixed selection
                // only the rotatable ones flip.
                if (!shape.CanRotate)
                {
                    continue;
                }

                undoGroup.Add(shape);
                shape.FlipVertical();
            }
        }

        // The move notice covers the full selection list, including any shapes that were skipped.
        Project.NotifyShapeMoved(shapes, MoveReason.PropertyEdit);
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = FormatterContext.Shapes.Count > 0;
        if (Enabled)
        {
            // make sure all shapes can rotate
            foreach (IShape shape in FormatterContext.Shapes)
            {
                if (shape.CanRotate)
                {
                    continue;
                }

                Enabled = false;
                break;
            }
        }
    }

    public RibbonLivePreviewOperation GetOperation(LivePreviewEventArgs e)
        => new ShapeLivePreviewOperation(e, FormatterContext.Shapes, RotatePreview.FlipVertical);
}
