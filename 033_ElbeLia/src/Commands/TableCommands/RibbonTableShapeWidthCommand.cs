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
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableShapeWidthCommand" />.
/// </summary>
public sealed class RibbonTableShapeWidthCommand : RibbonShapeWidthCommand
{
    #region Properties

    /// <inheritdoc />
    protected override float ShapeWidth
    {
        // With no table selected the getter returns float.MaxValue rather than a real width.
        get => TableCommandContext.TableShape?.Width ?? float.MaxValue;
        set
        {
            var tableShape = TableCommandContext.TableShape;
            if (tableShape is null)
                return;

            using var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ResizeObject, null);
            undoGroup.Add(tableShape);

            ((ShapeLayer)tableShape.Layer).NotifyMoving(MoveReason.ShapeLocationChanged, null);

            var location      = tableShape.Location;
            // The ratio is height over width; for example, a 300 x 150 table gives 0.5, so a new
            // width of 400 sets the height to 200.
            var aspectRatio   = location.Height / location.Width;
            location.Width = value;

            // A zero width makes the ratio infinite, so locked-aspect scaling is skipped in that
            // case.
            if (tableShape.LockAspectRatio && location.Size != SizeF.Empty && !float.IsInfinity(aspectRatio))
                location.Height = location.Width * aspectRatio;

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
