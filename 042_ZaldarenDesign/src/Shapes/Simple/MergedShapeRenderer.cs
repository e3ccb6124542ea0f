/*
 * Renders a merged shape from a stored outline path that it stretches onto whatever bounds it is
 * drawn in. AddToPath appends the stored path and maps the resulting path's bounding box onto the
 * target rectangle. OnPaintAppearance builds that path for the paint bounds, fills and outlines
 * it, then transforms it and hands it to SetPath. GetScaledPath does the same for the shape's size
 * at the origin. The path's points and type bytes are rebuilt into a new path on copy, and
 * persisted through XML, with types as Base64, and through SerializationInfo. The shape has no
 * handles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple;

[Serializable]
public sealed class MergedShapeRenderer : DrawingShapeRenderer
{
    public const string LocalName = "mergedShape";
    /// <summary>
    /// The property gets and sets this very instance, so changes made through it change the
    /// renderer's path.
    /// </summary>
    private GraphicsPath mergedPath;

    public GraphicsPath MergedPath
    {
        get { return mergedPath; }
        set { mergedPath = value; }
    }

    protected override XName XName => LocalName;

    public MergedShapeRenderer(IShape shape)
        : base(shape)
    {

    }

    public MergedShapeRenderer(MergedShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        if (other.mergedPath != null)
        {
            // The path is rebuilt from its points and type bytes, so the copy does not share the
            // GraphicsPath.
            mergedPath = new GraphicsPath(other.mergedPath.PathPoints, other.mergedPath.PathTypes);
        }
    }
    public MergedShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private static class SerializationConstants
    {
        public const string PathPoints = "pathPoints";
        public const string PathPoint = "pt";
        public const string PathTypes = "pathTypes";
    }

    private MergedShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        PointF[] pathPoints = null;
        byte[] pathTypes = null;
        // Each entry is checked by name, and only the two path arrays are taken.
        foreach (SerializationEntry entry in info)
        {
            if (entry.Name == SerializationConstants.PathPoints) pathPoints = (PointF[])entry.Value;
            else if (entry.Name == SerializationConstants.PathTypes) pathTypes = (byte[])entry.Value;
        }
        // The path is rebuilt only when both arrays were found; otherwise it stays null.
        if (pathPoints != null && pathTypes != null)
        {
            mergedPath = new GraphicsPath(pathPoints, pathTypes);
        }
    }
    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        if (mergedPath != null)
        {
            // Points go out as a list of "pt" elements, and the type bytes as one Base64 string.
            element.Add(mergedPath.PathPoints.ToList().CreateXElement(SerializationConstants.PathPoints, item => item.CreateXElement(SerializationConstants.PathPoint)));
            element.Add(new XElement(SerializationConstants.PathTypes, Convert.ToBase64String(mergedPath.PathTypes)));
        }
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        var pathPoints = xelement.HasElement(SerializationConstants.PathPoints) ? xelement.Element(SerializationConstants.PathPoints).ToList(item => item.ToPointF()).ToArray() : null;
        var pathTypes = xelement.HasElement(SerializationConstants.PathTypes) ? Convert.FromBase64String(xelement.Element(SerializationConstants.PathTypes).Value).ToArray() : null;

        // If either element is missing, the current path is left as it is.
        if (pathPoints != null && pathTypes != null)
        {
            mergedPath = new GraphicsPath(pathPoints, pathTypes);
        }
    }

    public GraphicsPath GetScaledPath()
    {
        var path = new GraphicsPath();
        // The target rectangle sits at the origin with the shape's size.
        AddToPath(path, new RectangleF(PointF.Empty, Shape.Size));

        return path;
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        var normalizedShape = e.Bounds.NormalizeRectangle();
        // Shapes less than one pixel wide or tall are not painted and their path is dropped
        // without reaching SetPath.
        if (normalizedShape.Height < 1f || normalizedShape.Width < 1f)
        {
            path.Dispose();
            return;
        }
        FillAndOutlinePath(e, path, normalizedShape);
        // Filling uses the untransformed path; it is transformed only afterwards, before being
        // stored.
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // A null or empty stored path leaves the target path unchanged.
        if (mergedPath != null && mergedPath.PointCount > 0)
        {
            path.AddPath(mergedPath, true);
            // b is measured on the whole target path after the append, including anything it held
            // before.
            var b = path.GetBounds();
            using (var matrix = new Matrix())
            {
                // The scale is applied before the translation, e.g. a stored path with bounds
                // 0,0,50,20 drawn into 10,10,100,40 is doubled and ends at 10,10 to 110,50.
                matrix.Translate(bounds.X, bounds.Y);
                matrix.Scale(bounds.Width / b.Width, bounds.Height / b.Height);
                path.Transform(matrix);
            }
        }
    }
    public override PointF[] GetHandlePoints(RectangleF r)
    {
        // With no handle points, SetHandlePos does nothing and HandleContains always returns
        // false.
        return Array.Empty<PointF>();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        // With no path, no path entries are written, and deserializing then leaves the path null.
        if (mergedPath == null) return;

        info.AddValue(SerializationConstants.PathPoints, mergedPath.PathPoints);
        info.AddValue(SerializationConstants.PathTypes, mergedPath.PathTypes);

    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
    }

    protected override bool HandleContains(int x, int y)
    {
        return false;
    }
}
