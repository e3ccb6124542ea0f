/*
 * Adds a list of extra line points to the callout renderer, and users can drag these points as
 * handles. Each point is stored as a fraction of the shape's bounds. GetPointCore turns it into
 * drawing coordinates, and SetHandlePos does the reverse once HandleContains has picked a point to
 * drag. All edits made during one drag go into a single undo group, which Commit ends. Restore
 * states keep a snapshot of the list, so OnRestored can tell whether the points changed.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

#endregion

namespace Zaldaren.Design.Shapes.Simple.Callouts;

[Serializable]
public abstract class LineCalloutBaseShapeRenderer : CalloutBaseShapeRenderer, ILineCalloutBaseShapeRenderer
{
    /// <summary>
    /// State flag that HandleContains sets when a drag lands on one of the line points.
    /// </summary>
    private const int StateDraggingLineVertex = 2;
    /// <summary>
    /// Index of the line point being dragged, or -1, in which case SetHandlePos passes the drag to
    /// the base class.
    /// </summary>
    protected int draggingpt = -1;
    private List<PointF> points;
    private Undo.IUndoGroup pointhistory;

    protected LineCalloutBaseShapeRenderer(IShape shape) : base(shape)
    {
        // A new shape starts with DefaultPointCount points, all at PointF.Empty, which maps to the
        // top-left corner of the bounds.
        var defaultPointCount = DefaultPointCount;
        points = new List<PointF>(defaultPointCount);
        for (var i = 0; i < defaultPointCount; i++)
        {
            points.Add(PointF.Empty);
        }
    }

    /// <summary>
    /// The points list is not created here; only ReadXElement or SetObjectData assigns it.
    /// </summary>
    protected LineCalloutBaseShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement,
        context)
    {
    }

    protected LineCalloutBaseShapeRenderer(LineCalloutBaseShapeRenderer other, CopyOptions copyOptions) : base(other,
        copyOptions)
    {
        points = ObjectCloner.CloneMember(other.points, copyOptions);
    }

    protected LineCalloutBaseShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    protected abstract int DefaultPointCount { get; }

    public override void Commit()
    {
        base.Commit();
        // Dropping the group makes the next point drag start a new undo step instead of extending
        // the committed one.
        pointhistory = null;
    }

    public PointF GetPoint(int index)
    {
        // An index at or past the end returns PointF.Empty instead of reading the list.
        return points.Count <= index ? PointF.Empty : points[index];
    }

    public void SetPoint(int index, PointF value)
    {
        // An unchanged value returns early, so no undo entry is opened and the shape is not marked
        // dirty.
        if (GetPoint(index) == value)
        {
            return;
        }

        if (GetState(StateDraggingLineVertex))
        {
            // Each move during a drag is appended to the same group, so undo reverts the whole
            // drag in one step.
            pointhistory = BeginOrAppendToUndoGrouping(pointhistory, Properties.Resources.ResizeObject);
        }

        points[index] = value;
        MakeDirty();
    }

    public int PointCount => points?.Count ?? 0;

    protected internal virtual bool AccentBar => false;
    protected internal virtual bool Border => true;

    protected PointF PointCore(int index)
    {
        return GetPointCore(index, Layer.DrawLocation);
    }

    /// <summary>
    /// Maps a fractional point into bounds: with bounds (10,20,100,50) and point (0.5,0.2), the
    /// result is (10+50, 20+10) = (60,30).
    /// </summary>
    protected PointF GetPointCore(int index, RectangleF bounds)
    {
        var r = bounds;
        var point = GetPoint(index);
        return new PointF(r.Left + r.Width * point.X, r.Top + r.Height * point.Y);
    }

    public Rectangle PointRectangle(int index)
    {
        // The hit box is 12 by 12 pixels, centred on the rounded point within the layer's draw
        // location.
        var point = Point.Round(PointCore(index));
        return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        var list = new List<PointF>();
        // The vertex comes first, so handle 0 is the vertex and handle i+1 is line point i.
        list.Add(GetVertexCore(r));
        for (var i = 0; i < PointCount; i++)
        {
            list.Add(GetPointCore(i, r));
        }

        return list.ToArray();
    }

    protected override bool HandleContains(int x, int y)
    {
        // Outside a vertex drag, any old point index is cleared so SetHandlePos falls back to the
        // base handles.
        if (!IsDraggingVertex)
        {
            draggingpt = -1;
        }

        for (var i = 0; i < PointCount; i++)
        {
            if (PointRectangle(i).Contains(x, y))
            {
                // A hit records the point for dragging only during a vertex drag; otherwise it
                // just reports the hit.
                if (IsDraggingVertex)
                {
                    SetState(2, true);
                    draggingpt = i;
                }

                return true;
            }
        }

        // No line point was hit, so the flag is cleared and the base class tests its own handles.
        SetState(StateDraggingLineVertex, false);
        return base.HandleContains(x, y);
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (draggingpt > -1)
        {
            // Inverse of GetPointCore: a cursor at (60,30) in bounds (10,20,100,50) is stored as
            // (0.5,0.2).
            SetPoint(draggingpt, new PointF((p.X - r.Left) / r.Width, (p.Y - r.Top) / r.Height));
        }
        else
        {
            base.SetHandlePos(r, p);
        }
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(points.CreateXElement("pts", item => item.CreateXElement("pt")));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Replaces the whole list with the XML contents, so the point count comes from the file,
        // not from DefaultPointCount.
        points = xelement.Element("pts").ToList(item => item.ToPointF());
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("points", points);
    }

    private sealed class LineCalloutBaseShapeRendererRestoreState : CalloutBaseShapeRendererRestoreState
    {
        public List<PointF> Points { get; set; }
    }

    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new LineCalloutBaseShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);

        if (rstate is not LineCalloutBaseShapeRendererRestoreState s)
        {
            return;
        }

        // Copies the list so later edits to points do not change the snapshot.
        s.Points = new List<PointF>(points);
    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        if (rstate is not LineCalloutBaseShapeRendererRestoreState s)
        {
            return;
        }

        // Marks the shape dirty at the first index whose point differs from the snapshot.
        for (var i = 0; i < PointCount; i++)
        {
            if (s.Points[i] != points[i])
            {
                MakeDirty();
                break;
            }
        }
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "points") is not List<PointF> pts)
        {
            return false;
        }

        points = pts;
        return true;
    }
}
