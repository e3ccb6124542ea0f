using System;
using System.Collections.Generic;
namespace Zaldaren.Design;

using System.Drawing;

using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Undo;
using Zaldaren.Utility;

/// <summary>
/// Keeps a dial shape's position and rotation in step with its dial data, and groups each handle
/// drag into one undo transaction that is committed or rolled back when the drag finishes.
/// </summary>
public class DialShapeManager
{
    private DialRotationIndicatorData? cachedRotationIndicatorData = default;
    /// <summary>
    /// Set while this manager moves or rotates the shape itself, so HandleShapeRotated does not
    /// feed that rotation back into the dial data.
    /// </summary>
    private bool dialDataChanging = false;
    /// <summary>
    /// One open undo group per handle kind; each stays set from the first drag step until the
    /// matching FinishDragging call clears it.
    /// </summary>
    private IUndoGroup? dialRotationHandleHistory = default;
    private IUndoGroup? dialEndPositionHistory = default;
    private IUndoGroup? dialStartPositionHistory = default;
    private IUndoGroup? dialInitialValueHistory = default;

    private readonly IDialConvertible shape;
    private readonly IUndoManager undoManager;

    internal DialShapeManager(IDialConvertible shape, IUndoManager undoManager)
    {
        this.shape = shape;
        this.undoManager = undoManager;

        this.shape.DialData.DialDataChanged += this.HandleDialDataChanged;
        this.shape.LocationChanged += this.HandleLocationChanged;
    }

    /// <summary>
    /// The new position is computed from the old InitialValue before it is overwritten, so the move
    /// reflects the change from old to new value.
    /// </summary>
    private void SetInitialValue(DialRotationIndicatorMarkData rotationInterval, IEnumerable<DialRotationIndicatorMarkData>? cacheDialRotationIndicatorMarks = default)
    {
        var shapeDialData = this.shape.GetDefaultShapeDialData();
        var newPosition = DialDataCalculator.GetNewShapePosition(shapeDialData, rotationInterval, shapeDialData.InitialValue, cacheDialRotationIndicatorMarks);
        shapeDialData.InitialValue = rotationInterval.Value;
        this.MoveAndRotateDialShape(newPosition);
    }

    internal void ClearCachedRotationIndicatorData()
    {
        this.cachedRotationIndicatorData = default;
    }

    internal void SetCachedRotationIndicatorData(DialRotationIndicatorData indicatorData)
    {
        this.cachedRotationIndicatorData = indicatorData;
    }

    internal void HandleDialEndPositionChange(PointF unrotatedMousePoint)
    {
        // Reuses the open group on later drag steps, so a whole drag becomes a single undo entry.
        this.dialEndPositionHistory = this.CreateDialHandleTransaction(this.dialEndPositionHistory, Resources.DialIndicatorEndPosition);

        var shapeDialData = this.shape.GetDefaultShapeDialData();
        var newDialRotation = DialDataCalculator.CalculateNewDialRotationDegrees(shapeDialData, unrotatedMousePoint, this.cachedRotationIndicatorData);
        // Revolution is read before Rotation changes, so the delta below is the indicator's own
        // movement for this drag step.
        var initialDialRevolution = DialDataCalculator.CalculateRotationIntervalData(shapeDialData).InitialValueRevolutionCounterClockwiseDegrees;
        shapeDialData.Rotation = newDialRotation;

        // When the shape is not synced to the indicator, only the dial data changes and the shape
        // stays where it is.
        if (!DialDataCalculator.ShouldSyncShapeRotationToIndicator(shapeDialData))
        {
            return;
        }

        var revolutionDegreesDelta = DialDataCalculator.CalculateRotationIntervalData(shapeDialData).InitialValueRevolutionCounterClockwiseDegrees - initialDialRevolution;
        var newPosition = DialDataCalculator.GetNewShapePosition(shapeDialData, revolutionDegreesDelta);

        this.MoveAndRotateDialShape(newPosition);
    }

    internal void HandleDialStartPositionChange(PointF unroatedMousePoint)
    {
        this.dialStartPositionHistory = this.CreateDialHandleTransaction(this.dialStartPositionHistory, Resources.DialIndicatorStartPosition);

        var shapeDialData = this.shape.GetDefaultShapeDialData();
        var oldRotationIndicatorOffset = shapeDialData.RotationIndicatorOffsetDegrees;
        var newRotationIndicatorOffset = DialDataCalculator.CalculateNewRotationIndicatorOffsetDegrees(shapeDialData, unroatedMousePoint, this.cachedRotationIndicatorData);
        shapeDialData.RotationIndicatorOffsetDegrees = newRotationIndicatorOffset;

        if (!DialDataCalculator.ShouldSyncShapeRotationToIndicator(shapeDialData))
        {
            return;
        }

        // The shape turns by exactly the change in indicator offset.
        var revolutionDegressDelta = newRotationIndicatorOffset - oldRotationIndicatorOffset;
        var newPosition = DialDataCalculator.GetNewShapePosition(shapeDialData, revolutionDegressDelta);
        this.MoveAndRotateDialShape(newPosition);
    }

    internal void HandleInitialValuePositionChange(PointF unroatedMousePoint)
    {
        // The control variable is enlisted as well, because changing the initial value affects it.
        this.dialInitialValueHistory = this.CreateDialHandleTransaction(this.dialInitialValueHistory, Resources.DialInitialValue, 
            txn => txn.Add(this.shape.DialData.Variable));

        var shapeDialData = this.shape.GetDefaultShapeDialData();

        var rotationAnchor = DialDataCalculator.FindClosestIntersectingIntervalMark(shapeDialData, unroatedMousePoint, this.cachedRotationIndicatorData);

        // Dropping on the current value, or away from any interval mark, changes nothing.
        if (rotationAnchor is null || rotationAnchor.Value.Equal(shapeDialData.InitialValue))
        {
            return;
        }

        this.SetInitialValue(rotationAnchor, this.cachedRotationIndicatorData.IntervalMarks);
    }

    internal void HandleRotationPointPositionChange(PointF rotatedMousePoint)
    {
        this.dialRotationHandleHistory = this.CreateDialHandleTransaction(this.dialRotationHandleHistory, Resources.DialRotationOffset);

        var shapeDialData = this.shape.GetDefaultShapeDialData();
        var shapeCenter = this.shape.Location.Center();

        // The offset is stored relative to the shape centre; for example, centre (100, 50) and
        // point (130, 40) give offsets (30, -10).
        shapeDialData.RotateXPosOffset = -1 * (shapeCenter.X - rotatedMousePoint.X);
        shapeDialData.RotateYPosOffset = -1 * (shapeCenter.Y - rotatedMousePoint.Y);
    }

    internal void MoveAndRotateDialShape(OriginAndRotation newShapeLocation)
    {
        // The layer is moved only when the origin really changes, and the size is kept as it is.
        if (newShapeLocation.Origin != this.shape.Location.TopLeft())
        {
            this.shape.Layer.Location = new RectangleF(newShapeLocation.Origin, new SizeF(this.shape.Location.Width, this.shape.Location.Height));
            this.HandleOffsetGroupShapeMoved();
        }

        if (!newShapeLocation.Rotation.Equal(this.shape.Rotation))
        {
            // The location is saved before rotating so the layer can rotate from the stored
            // location.
            this.shape.Layer.SaveLocation();
            this.shape.Layer.Rotation = newShapeLocation.Rotation;
        }
    }

    internal void HandleShapeRotated(float oldRotation, float newRotation, PointF oldRotationPoint)
    {
        if (!this.ShouldHandleDataChange() || this.dialDataChanging)
        {
            return;
        }

        var shapeDialData = this.shape.GetDefaultShapeDialData();
        this.SyncIndicatorRotationToShapeRotation(shapeDialData, newRotation);

        // A radial dial with an offset rotation point keeps its offset here; HandleLocationChanged
        // recomputes it from the face bounds instead.
        if (shapeDialData.DialType is DialType.Radial && shapeDialData.IsRotationPointOffset())
        {
            return;
        }

        var shapeRotation = newRotation - oldRotation;
        var shapeCenter = this.shape.Location.Center();
        // The old rotation point is turned back by the rotation delta around the centre, so the
        // stored offset stays in the shape's unrotated frame.
        var newRotationPoint = oldRotationPoint.RotatePoint(shapeCenter, -shapeRotation);

        shapeDialData.RotateXPosOffset = newRotationPoint.X - shapeCenter.X;
        shapeDialData.RotateYPosOffset = newRotationPoint.Y - shapeCenter.Y;
    }

    /// <summary>
    /// All four FinishDragging methods follow the same order: close the group, clear the field so
    /// the next drag opens a fresh one, then raise OnMoved.
    /// </summary>
    internal void FinishDraggingDialRotation(bool shapeMoved)
    {
        this.CloseDialHandleTransaction(this.dialRotationHandleHistory, shapeMoved);
        this.dialRotationHandleHistory = default;

        this.shape.OnMoved(MoveReason.Mouse);
    }

    internal void FinishDraggingInitialValue(bool shapeMoved)
    {
        this.CloseDialHandleTransaction(this.dialInitialValueHistory, shapeMoved);
        this.dialInitialValueHistory = default;

        this.shape.OnMoved(MoveReason.Mouse);
    }

    internal void FinishDraggingStartPosition(bool shapeMoved)
    {
        this.CloseDialHandleTransaction(this.dialStartPositionHistory, shapeMoved);
        this.dialStartPositionHistory = default;

        this.shape.OnMoved(MoveReason.Mouse);
    }

    internal void FinishDraggingEndPosition(bool shapeMoved)
    {
        this.CloseDialHandleTransaction(this.dialEndPositionHistory, shapeMoved);
        this.dialEndPositionHistory = default;

        this.shape.OnMoved(MoveReason.Mouse);
    }

    internal void EnlistDialShapeInTransaction(IUndoGroup currentUndoGroup, IDialConvertible dialShape, Action<IUndoGroup>? additionalTransactionEnlist = default)
    {
        currentUndoGroup.Add(new SimpleHistoryData(this.shape));
        currentUndoGroup.Add(this.shape.DialData);

        additionalTransactionEnlist?.Invoke(currentUndoGroup);
    }

    /// <summary>
    /// Committing disposes the group; otherwise it is rolled back. With no open group, nothing
    /// happens.
    /// </summary>
    private void CloseDialHandleTransaction(IUndoGroup? currentTransaction, bool commit)
    {
        if (commit)
        {
            if (currentTransaction is not null)
            {
                currentTransaction.Dispose();
            }
        }
        else if (currentTransaction is not null)
        {
            currentTransaction.Rollback();
        }
    }

    private IUndoGroup? CreateDialHandleTransaction(IUndoGroup? currentTransaction, string transactionName, Action<IUndoGroup>? additionalTransactionEnlist = default)
    {
        // Inside an existing grouping, or during undo or redo, no nested group is opened and the
        // current field is returned unchanged, which may be null.
        if (this.undoManager.IsGrouping || this.undoManager.IsUndoingOrRedoing)
        {
            //Already in a transaction.
            return currentTransaction;
        }

        var newTransaction = this.undoManager.BeginUndoGrouping(transactionName);
        this.EnlistDialShapeInTransaction(newTransaction, this.shape, additionalTransactionEnlist);
        return newTransaction;
    }

    private void HandleOffsetGroupShapeMoved()
    {
        if (!this.shape.GetDefaultShapeDialData().IsRotationPointOffset() || !this.shape.HasChildren)
        {
            return;
        }

        this.shape.LayoutChildren();
    }

    /// <summary>
    /// The flag is raised around the move so the rotation it causes is not synced back into the
    /// indicator.
    /// </summary>
    private void HandleDialDataChanged(object? sender, float degreeDelta)
    {
        if (!this.ShouldHandleDataChange())
        {
            return;
        }

        this.dialDataChanging = true;
        var dialData = this.shape.GetDefaultShapeDialData();
        var newShapeLocation = DialDataCalculator.GetNewShapePosition(dialData, degreeDelta);
        this.MoveAndRotateDialShape(newShapeLocation);
        this.dialDataChanging = false;
    }

    private void HandleLocationChanged(object? sender, EventArgs e)
    {
        var args = (LocationEventArgs)e;
        var dialData = this.shape.GetDefaultShapeDialData();

        // The offset is recomputed only for a radial dial with an offset rotation point, a style
        // painter, a real size change and a non-zero size.
        if (this.shape.StylePainter is null ||
            args.NewLocation.Size.Equal(args.OldLocation.Size) ||
            dialData.DialType is not DialType.Radial ||
            !dialData.IsRotationPointOffset() ||
            (this.shape.Location.Width == 0 || this.shape.Location.Height == 0))
        {
            return;
        }

        var newFaceBounds = this.shape.StylePainter.CalculateFaceBounds(this.shape.Location);
        var newRotationOffset = DialDataCalculator.CalculateFixedRotationPointOffset(this.shape.DialData, newFaceBounds);

        dialData.RotateXPosOffset = newRotationOffset.X;
        dialData.RotateYPosOffset = newRotationOffset.Y;
    }

    private bool ShouldHandleDataChange()
    {
        // Changes are ignored while a dial handle is being dragged, because the drag handlers
        // apply them themselves.
        return this.shape.Layer != null && !this.shape.Layer.IsDraggingDialHandle();
    }

    private void SyncIndicatorRotationToShapeRotation(IDialData shapeDialData, float shapeRotation)
    {
        if (shapeDialData.DialType is not DialType.Radial)
        {
            return;
        }

        var newDialRotationIndicatorOffset = DialDataCalculator.CalculateNewRotationIndicatorOffsetDegrees(shapeDialData, shapeRotation);
        shapeDialData.RotationIndicatorOffsetDegrees = newDialRotationIndicatorOffset;
    }
}
