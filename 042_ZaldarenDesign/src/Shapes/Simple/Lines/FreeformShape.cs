using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Lines;

/// <summary>
/// A line through the points drawn by the author. The points are kept as fractions of the
/// shape's bounds (0..1), so the line follows the shape when it is moved or resized; the layer
/// maps them back onto the bounds when it paints. The curve and the scribble derive from it.
/// </summary>
[Serializable]
public class FreeformShape : LineBaseShape, IFreeformShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved freeforms are matched by it.
    /// </summary>
    public const string LocalName = "freeForm";

    private PointF[] points;

    protected override XName XName => LocalName;

    public FreeformShape()
    {
    }

    public FreeformShape(FreeformShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        points = (PointF[])other.points?.Clone();
    }

    public FreeformShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected FreeformShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Gets the points as fractions of the bounds.
    /// </summary>
    public PointF[] Points => points;

    protected override string DefaultTypeName => Properties.Resources.Freeform;

    public override string PluralTriggerDescription => Properties.Resources.TheFreeforms;

    protected override StockImages TimeLayerIconType => StockImages.FreeformShape;

    protected override Type LayerType => typeof(FreeformShapeLayer);

    /// <summary>
    /// Initializes the shape on the slide from the points drawn, in slide coordinates: the
    /// shape takes their extent as its bounds and keeps each point relative to it.
    /// </summary>
    public void Initialize(ISlideBase slide, PointF[] drawnPoints)
    {
        Initialize(slide);

        if (drawnPoints == null || drawnPoints.Length == 0)
        {
            return;
        }

        float left = drawnPoints.Min(p => p.X);
        float top = drawnPoints.Min(p => p.Y);
        float right = drawnPoints.Max(p => p.X);
        float bottom = drawnPoints.Max(p => p.Y);
        var bounds = RectangleF.FromLTRB(left, top, right, bottom);

        // A zero extent on an axis maps that axis to 1 instead of dividing by zero.
        points = drawnPoints.Select(p => new PointF(
            bounds.Width < float.Epsilon ? 1 : (p.X - bounds.Left) / bounds.Width,
            bounds.Height < float.Epsilon ? 1 : (p.Y - bounds.Top) / bounds.Height)).ToArray();

        Location = bounds;
    }

    #region Serialization

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(nameof(points), points);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        // A missing entry keeps the current points.
        points = info.TryGetValue(nameof(points), points);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        if (points != null)
        {
            xelement.Add(new XElement("pts", points.Select(p => new XElement("pt", new XAttribute("x", p.X), new XAttribute("y", p.Y)))));
        }

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // A missing pts element leaves the points null; the layer then paints nothing.
        points = xelement.Element("pts")?.Elements("pt").Select(pt => new PointF((float)pt.Attribute("x"), (float)pt.Attribute("y"))).ToArray();
    }

    #endregion
}
