using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// 3-D rotation of a shape: angles about the three axes in degrees, the perspective field of view,
/// whether text stays flat and the distance from the ground plane.
/// </summary>
[Serializable]
public sealed class Rotation3D : AppearanceExtenderProvider, IRotation3D
{
    private float xAxis;
    private float yAxis;
    private float zAxis;
    private float perspective;
    private bool keepTextFlat;
    private float groundDistance;

    public Rotation3D()
    {
    }

    public Rotation3D(IAppearance appearance) : base(appearance)
    {
    }

    public Rotation3D(Rotation3D other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        xAxis = other.xAxis;
        yAxis = other.yAxis;
        zAxis = other.zAxis;
        perspective = other.perspective;
        keepTextFlat = other.keepTextFlat;
        groundDistance = other.groundDistance;
    }

    public Rotation3D(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    internal Rotation3D(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public float XAxis { get => xAxis; set => Set(ref xAxis, value); }
    public float YAxis { get => yAxis; set => Set(ref yAxis, value); }
    public float ZAxis { get => zAxis; set => Set(ref zAxis, value); }
    public float Perspective { get => perspective; set => Set(ref perspective, value); }
    public float GroundDistance { get => groundDistance; set => Set(ref groundDistance, value); }

    public bool KeepTextFlat
    {
        get => keepTextFlat;
        set
        {
            if (keepTextFlat != value)
            {
                Changing(AppearanceProp.Rotation3D, keepTextFlat, value);
                keepTextFlat = value;
                Change();
            }
        }
    }

    private void Set(ref float field, float value)
    {
        if (field != value)
        {
            Changing(AppearanceProp.Rotation3D, field, value);
            field = value;
            Change();
        }
    }

    public override void Reset()
    {
        xAxis = yAxis = zAxis = perspective = groundDistance = 0;
        keepTextFlat = false;
    }

    public override XElement CreateXElement(IXWriter writer, XName? name = null) =>
        new XElement(name ?? "rotation3D",
            new XAttribute("x", xAxis),
            new XAttribute("y", yAxis),
            new XAttribute("z", zAxis),
            new XAttribute("perspective", perspective),
            new XAttribute("keepTextFlat", keepTextFlat),
            new XAttribute("groundDistance", groundDistance));

    internal override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        xAxis = (float?)xelement.Attribute("x") ?? 0;
        yAxis = (float?)xelement.Attribute("y") ?? 0;
        zAxis = (float?)xelement.Attribute("z") ?? 0;
        perspective = (float?)xelement.Attribute("perspective") ?? 0;
        keepTextFlat = (bool?)xelement.Attribute("keepTextFlat") ?? false;
        groundDistance = (float?)xelement.Attribute("groundDistance") ?? 0;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("xaxis", xAxis);
        info.AddValue("yaxis", yAxis);
        info.AddValue("zaxis", zAxis);
        info.AddValue("perspective", perspective);
        info.AddValue("keeptextflat", keepTextFlat);
        info.AddValue("grounddistance", groundDistance);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        xAxis = info.GetSingle("xaxis", xAxis);
        yAxis = info.GetSingle("yaxis", yAxis);
        zAxis = info.GetSingle("zaxis", zAxis);
        perspective = info.GetSingle("perspective", perspective);
        keepTextFlat = info.GetBoolean("keeptextflat", keepTextFlat);
        groundDistance = info.GetSingle("grounddistance", groundDistance);
    }
}
