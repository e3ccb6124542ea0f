/*
 * Base for callouts whose leader runs through extra points stored in Model.Points as fractions of
 * the shape bounds. It converts those points to absolute coordinates, exposes them as drag handles
 * after the vertex, and records undo while a point is dragged. HandleContains hit-tests the point
 * handles and, during a vertex drag, sets the dragging state and draggingpt. SetHandlePos then
 * turns the pointer back into fractions for SetPoint, whose undo entries share pointHistory until
 * Commit clears it. Restore states keep a snapshot of the points, and legacy data with a "points"
 * entry is loaded into the model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts;

[Serializable]
public abstract class LineCalloutBaseShapeRenderer<TModel> : CalloutBaseShapeRenderer<TModel>, ILineCalloutBaseShapeRenderer
    where TModel : LineCalloutBaseShapeRendererModel, new()
{
    /// <summary>
    /// State flag passed to GetState/SetState; it is set while one of the leader points is being
    /// dragged.
    /// </summary>
    private const int STATE_DRAGGINGLINEVERTEX = 2;
    /// <summary>
    /// Index of the leader point under drag; -1 means no point, so SetHandlePos defers to the base
    /// class.
    /// </summary>
    protected int draggingpt = -1;
    /// <summary>
    /// Undo group shared by successive SetPoint calls during one drag; Commit nulls it so the next
    /// drag starts a new group.
    /// </summary>
    private IUndoGroup pointHistory;

    protected LineCalloutBaseShapeRenderer(IShape shape, TModel model) : base(shape, model)
    {
    }

    protected LineCalloutBaseShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void Commit()
    {
        base.Commit();
        pointHistory = null;
    }

    /// <summary>
    /// Builds a new list on each access by casting every child of Model.Points to PointFModel.
    /// </summary>
    private IReadOnlyList<PointF> Points => Model.Points.ChildElements.Select(child => ((PointFModel)child).Value).ToList();

    public PointF GetPoint(int index)
    {
        IReadOnlyList<PointF> pts = Points;
        // An index past the end yields PointF.Empty, which GetPointCore maps to the bounds'
        // top-left corner.
        return pts.Count > index ? pts[index] : PointF.Empty;
    }

    public void SetPoint(int index, PointF value)
    {
        // An unchanged value returns early, so it records no undo entry and does not mark the
        // shape dirty.
        if (GetPoint(index) == value)
        {
            return;
        }

        // The model element is captured so that the undo setter writes back to the same element.
        var oldPointValue = Model.Points.ChildElements[index] as PointFModel;

        if (GetState(STATE_DRAGGINGLINEVERTEX))
        {
            // pointHistory is passed by ref, so the group it holds survives across calls within a
            // drag; UndoManager may be null.
            using (UndoManager?.BeginUndoGrouping(ref pointHistory, Resources.ResizeObject))
            {
                // The undo setter also calls MakeDirty, so an undo or redo repaints the shape.
                this.RegisterUndo(oldValue =>
                        {
                            oldPointValue.Value = oldValue;
                            MakeDirty();
                        },
                        () => oldPointValue.Value, value, Resources.ResizeObject);
            }
        }
        else
        {
            // Outside a point drag the value is written directly, with no undo entry.
            oldPointValue.Value = value;
        }

        MakeDirty();
    }

    public int PointCount => Points?.Count ?? 0;

    protected internal virtual bool AccentBar => false;

    protected internal virtual bool Border => true;

    /// <summary>
    /// Resolves a point against the layer's current draw location rather than caller-supplied
    /// bounds.
    /// </summary>
    protected PointF PointCore(int index)
    {
        return GetPointCore(index, Layer.DrawLocation);
    }

    protected PointF GetPointCore(int index, RectangleF bounds)
    {
        var r = bounds;
        PointF p = GetPoint(index);
        // Example: with bounds (10, 20, 100, 50) and fraction (0.5, 1.2), the result is (10 + 50,
        // 20 + 60) = (60, 80); fractions may lie outside 0..1.
        return new PointF(r.Left + (r.Width * p.X), r.Top + (r.Height * p.Y));
    }

    public Rectangle PointRectangle(int index)
    {
        Point p = Point.Round(PointCore(index));
        // The hit box is 12×12, centered on the rounded absolute point.
        return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        // The vertex is always the first handle, so point i is handle i + 1.
        var al = new List<PointF> { GetVertexCore(r) };
        for (var i = 0; i < PointCount; i++)
        {
            al.Add(GetPointCore(i, r));
        }
        return al.ToArray();
    }

    protected override bool HandleContains(int x, int y)
    {
        // When no vertex drag is in progress, any previous point selection is dropped so hovering
        // cannot resume it.
        if (!IsDraggingVertex)
        {
            draggingpt = -1;
        }

        for (var i = 0; i < PointCount; i++)
        {
            if (PointRectangle(i).Contains(x, y))
            {
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGLINEVERTEX, true);
                    draggingpt = i;
                }
                // A hit reports true even when not dragging; only a drag records the state and the
                // index.
                return true;
            }
        }
        // On a miss, the drag state is cleared and the vertex and other handles are left to the
        // base class.
        SetState(STATE_DRAGGINGLINEVERTEX, false);
        return base.HandleContains(x, y);
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (draggingpt > -1)
        {
            // Inverse of GetPointCore: pointer (60, 80) in bounds (10, 20, 100, 50) gives (50/100,
            // 60/50) = (0.5, 1.2).
            SetPoint(draggingpt, new PointF((p.X - r.Left) / r.Width, (p.Y - r.Top) / r.Height));
        }
        else
        {
            base.SetHandlePos(r, p);
        }
    }

    protected override ShapeRendererRestoreState GetRestoreState() => new LineCalloutBaseShapeRendererRestoreState();

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        if (rstate is LineCalloutBaseShapeRendererRestoreState lstate)
        {
            var pts = new List<PointF>(Points);
            lstate.Points = pts;
        }
    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        if (rstate is LineCalloutBaseShapeRendererRestoreState lstate)
        {
            IReadOnlyList<PointF> pts = Points;

            // Marks the shape dirty once, at the first point that differs from the snapshot.
            for (var i = 0; i < PointCount; i++)
            {
                if (lstate.Points[i] != pts[i])
                {
                    MakeDirty();
                    break;
                }
            }
        }
    }

    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.LegacySetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.Points) is object value)
        {
            // The legacy value is a List<PointF> that replaces all model points, keeping their
            // order.
            var list = (List<PointF>)value;
            Model.Points.RemoveAllChildren();
            foreach (PointF pt in list)
            {
                Model.Points.AppendChild(new PointFModel(pt));
            }

            return true;
        }

        // False tells the caller that this entry was not handled here.
        return false;
    }

    private static class SerializationConstants
    {
        public const string Points = "points";
    }

    private sealed class LineCalloutBaseShapeRendererRestoreState : CalloutBaseShapeRendererRestoreState
    {
        public List<PointF> Points { get; set; }
    }
}
