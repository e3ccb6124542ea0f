using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Shapes.Controls.Tables;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableShapeHeightCommand" />.
/// </summary>
public sealed class RibbonTableShapeHeightCommand : RibbonShapeHeightCommand
{
    #region Properties

    /// <inheritdoc />
    protected override float ShapeHeight
    {
        // With no table selected the getter returns float.MaxValue rather than a real height.
        get => TableCommandContext.TableShape?.Height ?? float.MaxValue;
        set
        {
            var tableShape = TableCommandContext.TableShape;
            if (tableShape is null)
                return;

            // Disposing the undo group at the end of the setter closes the grouping, so the whole
            // resize undoes as one step.
            using var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ResizeObject, null);
            undoGroup.Add(tableShape);

            ((ShapeLayer)tableShape.Layer).NotifyMoving(MoveReason.ShapeLocationChanged, null);

            var location = tableShape.Location;
            // The ratio is taken before the height changes; for example, a 300 x 150 table gives a
            // ratio of 2, so a new height of 100 sets the width to 200.
            var aspectRatio = location.Width / location.Height;

            location.Height = value;

            // The empty-size and infinity checks skip scaling when a zero height made the ratio
            // meaningless.
            if (tableShape.LockAspectRatio && location.Size != SizeF.Empty && !float.IsInfinity(aspectRatio))
                location.Width = location.Height * aspectRatio;

            ((ShapeLayer)tableShape.Layer).SaveLocation();
            tableShape.Location = location;
            ((ShapeLayer)tableShape.Layer).NotifyMoved(MoveReason.ShapeLocationChanged, null);
        }
    }

    #endregion
    #region Methods

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();

        Enabled = !TableCommandContext.MultipleTableShapesSelected && TableCommandContext.TableShape != null;
    }

    #endregion
}
