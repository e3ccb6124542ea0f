using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Imported;

/// <summary>
/// A shape drawn from a vector path brought in from an imported file. The layer maps the
/// path's own bounds onto the shape's bounds, so the path is kept in its original coordinates.
/// </summary>
[Serializable]
public sealed class ImportedVectorShape : DrawingShape, IImportedVectorShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved imported vectors are matched by it.
    /// </summary>
    public const string LocalName = "importedVector";

    private GraphicsPath importedPath;

    protected override XName XName => LocalName;

    public ImportedVectorShape()
    {
    }

    public ImportedVectorShape(ImportedVectorShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        importedPath = (GraphicsPath)other.importedPath?.Clone();
    }

    public ImportedVectorShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private ImportedVectorShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Gets or sets the imported path.
    /// </summary>
    public GraphicsPath ImportedPath
    {
        get => importedPath;
        set
        {
            importedPath = value;
            Invalidate();
        }
    }

    protected override Type LayerType => typeof(ImportedVectorShapeLayer);

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // The path is written as vector data by the layer itself.
        return false;
    }

    #region Serialization

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("pathPoints", importedPath?.PathPoints);
        info.AddValue("pathTypes", importedPath?.PathTypes);
        info.AddValue("fillMode", importedPath?.FillMode ?? FillMode.Alternate);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        var pathPoints = info.TryGetValue<PointF[]>("pathPoints");
        var pathTypes = info.TryGetValue<byte[]>("pathTypes");
        importedPath = pathPoints == null || pathTypes == null
            ? null
            : new GraphicsPath(pathPoints, pathTypes, info.TryGetValue("fillMode", FillMode.Alternate));
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        if (importedPath != null)
        {
            var points = importedPath.PathPoints;
            var types = importedPath.PathTypes;
            xelement.Add(new XElement("path",
                new XAttribute("fillMode", importedPath.FillMode),
                points.Select((p, i) => new XElement("pt",
                    new XAttribute("x", p.X),
                    new XAttribute("y", p.Y),
                    new XAttribute("type", types[i])))));
        }

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        var path = xelement.Element("path");
        if (path == null)
        {
            importedPath = null;
            return;
        }

        var pts = path.Elements("pt").ToArray();
        var fillMode = (string)path.Attribute("fillMode") is { } mode && Enum.TryParse(mode, out FillMode parsed) ? parsed : FillMode.Alternate;
        importedPath = new GraphicsPath(
            pts.Select(pt => new PointF((float)pt.Attribute("x"), (float)pt.Attribute("y"))).ToArray(),
            pts.Select(pt => (byte)(int)pt.Attribute("type")).ToArray(),
            fillMode);
    }

    #endregion
}
