using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using IXContext = Zaldaren.Runtime.Serialization.IXContext;
using System;

namespace Zaldaren.Design;

/// <summary>
/// A 3D format. 
/// </summary>
/// <seealso cref="Zaldaren.Design.AppearanceExtenderProvider" />
[Serializable]
internal sealed class Format3D : AppearanceExtenderProvider, IFormat3D
{
    /// <summary>
    /// Empty means no top bevel size has been set; the XML and binary forms both store it as it is.
    /// </summary>
    private SizeF beveltopsize = Size.Empty;
    /// <summary>
    /// Gets or sets the type of the bevel top.
    /// </summary>
    /// <value>
    /// The type of the bevel top.
    /// </value>
    [XmlAttribute("bevelTop")]
    public BevelType beveltop;
    /// <summary>
    /// Gets or sets the type of the bevel top.
    /// </summary>
    /// <value>
    /// The bevel top.
    /// </value>
    [XmlIgnore()]
    public BevelType BevelTop {
            get
            {
                // Default is a placeholder that reads through to the effect default appearance, or
                // None when there is none, so the stored field and the returned value can differ.
                if(beveltop == BevelType.Custom)
                {
                    var appearance = GetDefaultAppearance(AppearanceDefault.Effect);
                    if (appearance == null)
                        return BevelType.None;

                    return appearance.Format3D.BevelTop;
                }
                return beveltop;
            }
            set
            {
                // Comparing against the raw field means setting Default again is a no-op even when
                // the resolved value differs.
                if (beveltop != value)
                {
                    // The undo entry captures the raw field, not the getter, so undoing restores
                    // Default rather than the value it resolved to.
                    RegisterUndo<BevelType>(undoValue => { BevelTop = undoValue; }, beveltop);
                    // Changing gets the old value before the field is assigned, and Change runs
                    // only after, so listeners see both sides of the change.
                    Changing(AppearanceProp.Format3D, beveltop, value);
                    beveltop = value;
                    Change(false);
                }
            }
        }

    /// <summary>
    /// Gets or sets the size of the bevel top.
    /// </summary>
    /// <value>
    /// The size of the bevel top.
    /// </value>
    [XmlElement("bevelTopSize")]
    public SizeF BevelTopSize {
            get
            {
                return beveltopsize;
            }
            set
            {
                if (beveltopsize != value)
                {
                    RegisterUndo<SizeF>(undoValue => { BevelTopSize = undoValue; }, beveltopsize);
                    Changing(AppearanceProp.Format3D, beveltopsize, value);
                    beveltopsize = value;
                    Change(false);
                }
            }
        }

    /// <summary>
    /// Gets or sets the bottom type of the bevel.
    /// </summary>
    /// <value>
    /// The type of the bevel bottom.
    /// </value>
    [XmlAttribute("bevelBottom")]
    public BevelType bevelbottom = BevelType.None;
    [XmlIgnore()]
    public BevelType BevelBottom {
            get
            {
                // Same fallback as BevelTop: Default resolves through the effect default
                // appearance, and None is returned without one.
                if(bevelbottom == BevelType.Custom)
                {
                    var appearance = GetDefaultAppearance(AppearanceDefault.Effect);
                    if (appearance == null)
                        return BevelType.None;

                    return appearance.Format3D.BevelBottom;
                }
                return bevelbottom;
            }
            set
            {
                if (bevelbottom != value)
                {
                    RegisterUndo<BevelType>(undoValue => { BevelBottom = undoValue; }, bevelbottom);
                    Changing(AppearanceProp.Format3D, bevelbottom, value);
                    bevelbottom = value;
                    Change(false);
                }
            }
        }
    private SizeF bevelbottomsize = Size.Empty;
    /// <summary>
    /// Gets or sets the size of the bevel bottom.
    /// </summary>
    /// <value>
    /// The size of the bevel bottom.
    /// </value>
    [XmlElement("bevelBottomSize")]
    public SizeF BevelBottomSize {
            get
            {
                return bevelbottomsize;
            }
            set
            {
                if (bevelbottomsize != value)
                {
                    RegisterUndo<SizeF>(undoValue => { BevelBottomSize = undoValue; }, bevelbottomsize);
                    Changing(AppearanceProp.Format3D, bevelbottomsize, value);
                    bevelbottomsize = value;
                    Change(false);
                }
            }
        }

    private ThemeColor depthcolor = ThemeColor.Empty;

    /// <summary>
    /// Gets or sets the color of the depth.
    /// </summary>
    /// <value>
    /// The color of the depth.
    /// </value>
    [XmlElement("depthClr")]
    public ThemeColor DepthColor
    {
        get
        {
            return depthcolor;
        }
        set
        {
            if (depthcolor != value)
            {
                RegisterUndo<ThemeColor>(oldValue => { DepthColor = oldValue; }, depthcolor);
                Changing(AppearanceProp.Format3D, depthcolor, value);
                depthcolor = value;
                Change(false);
            }
        }
    }
    /// <summary>
    /// Depth is in points; 0 means no extrusion.
    /// </summary>
    private float depth = 0;
    /// <summary>
    /// Gets or sets the depth.  This is in points.
    /// </summary>
    /// <value>
    /// The depth.
    /// </value>
    [XmlAttribute("depth")]
    public float Depth
    {
        get
        {
            return depth;
        }
        set
        {
            // Floats are compared with a tolerance so tiny rounding differences don't create undo
            // entries or change notifications.
            if (!FloatingPointHelper.Equal(depth, value))
            {
                RegisterUndo<float>(oldValue => { Depth = oldValue; }, depth);
                Changing(AppearanceProp.Format3D, depth, value);
                depth = value;
                Change(false);
            }
        }
    }

    /// <summary>
    /// Gets or sets the color of the contour.
    /// </summary>
    /// <value>
    /// The color of the contour.
    /// </value>
    private ThemeColor contourcolor = ThemeColor.FromColor(Color.Black, 100000);
    [XmlElement("contourClr")]
    public ThemeColor ContourColor
    {
        get
        {
            return contourcolor;
        }
        set
        {
            if (contourcolor != value)
            {
                RegisterUndo<ThemeColor>(oldValue => { ContourColor = oldValue; }, contourcolor);
                Changing(AppearanceProp.Format3D, contourcolor, value);
                contourcolor = value;
                Change(false);
            }
        }
    }

    private float contoursize = 0;
    /// <summary>
    /// Gets or sets the size of the contour.  This is in points.
    /// </summary>
    /// <value>
    /// The size of the contour.
    /// </value>
    [XmlAttribute("contourSize")]
    public float ContourSize
    {
        get
        {
            return contoursize;
        }
        set
        {
            if (!FloatingPointHelper.Equal(contoursize, value))
            {
                RegisterUndo<float>(oldValue => { ContourSize = oldValue; }, contoursize);
                Changing(AppearanceProp.Format3D, contoursize, value);
                contoursize = value;
                Change(false);
            }
        }
    }

    private SurfaceMaterial material = SurfaceMaterial.None;

    /// <summary>
    /// Gets or sets the material applied to the surface of the object.
    /// </summary>
    /// <value>
    /// The material.
    /// </value>
    [XmlAttribute("material")]
    public SurfaceMaterial Material
    {
        get
        {
            return material;
        }
        set
        {
            if (material != value)
            {
                RegisterUndo<SurfaceMaterial>(oldValue => { Material = oldValue; }, material);
                Changing(AppearanceProp.Format3D, material, value);
                material = value;
                Change(false);
            }
        }
    }

    /// <summary>
    /// The material lighting.
    /// </summary>
    private SurfaceLighting lighting = SurfaceLighting.None;
    [XmlAttribute("lighting")]
    public SurfaceLighting Lighting
    {
        get
        {
            return lighting;
        }
        set
        {
            if (lighting != value)
            {
                RegisterUndo<SurfaceLighting>(oldValue => { Lighting = oldValue; }, lighting);
                Changing(AppearanceProp.Format3D, lighting, value);
                lighting = value;
                Change(false);
            }
        }
    }

    private float angle = 0;
    /// <summary>
    /// Gets or sets the angle.  The angle of the lighting from the top-left.  This is in attitude degrees like rotation.
    /// </summary>
    /// <value>
    /// The angle.
    /// </value>
    [XmlAttribute("angle")]
    public float Angle
    {
        get
        {
            return angle;
        }
        set
        {
            if (!FloatingPointHelper.Equal(angle, value))
            {
                RegisterUndo<float>(oldValue => { Angle = oldValue; }, angle);
                Changing(AppearanceProp.Format3D, angle, value);
                angle = value;
                Change(false);
            }
        }
    }


    public override string UndoActionName
    {
        get { return Properties.Resources.ThreeDTransactionName; }
    }

    public override void Reset()
    {
        base.Reset();
        // These values must match the field initializers, except bevels, which go back to Default
        // rather than None, so a reset bevel follows the effect default appearance.
        SetDefaultValues((BevelType.Custom, Size.Empty, BevelType.Custom, Size.Empty, ThemeColor.Empty, 0,
                (ThemeColor.FromColor(Color.Black, 100000), 0, SurfaceMaterial.None, SurfaceLighting.None, 0)));
    }

    private void SetDefaultValues((BevelType beveltop, SizeF beveltopsize, BevelType bevelbottom, SizeF bevelbottomsize, ThemeColor depthcolor, float depth, (ThemeColor contourColor, float ContourSize, SurfaceMaterial material, SurfaceLighting lighting, float angle) contour) values)
    {
        // The current values are registered as a single undo entry that calls SetDefaultValues
        // again, so one undo restores all eleven fields together.
        RegisterUndo<(BevelType, SizeF, BevelType, SizeF, ThemeColor, float, (ThemeColor, float, SurfaceMaterial, SurfaceLighting, float))>(SetDefaultValues, (beveltop, beveltopsize, bevelbottom, bevelbottomsize, depthcolor, depth, (contourcolor, contoursize, material, lighting, angle)));

        // Fields are assigned directly so no per-property undo entries or change notifications are
        // raised; Reset counts as one change.
        this.beveltop = values.beveltop;
            this.beveltopsize = values.beveltopsize;
            this.bevelbottom = values.bevelbottom;
            this.bevelbottomsize = values.bevelbottomsize;
            this.depthcolor = values.depthcolor;
            this.depth = values.depth;
            this.contourcolor = values.contour.contourColor;
            this.contoursize = values.contour.ContourSize;
            this.material = values.contour.material;
            this.lighting = values.contour.lighting;
            this.angle = values.contour.angle;
    }



    /// <summary>
    /// Initializes a new instance of the <see cref="Format3D"/> class.
    /// </summary>
    /// <param name="appearance">The appearance.</param>
    /// <exception cref="ArgumentNullException"><paramref name="appearance"/> is null.</exception>
    public Format3D(IAppearance appearance)
        : base(appearance)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Format3D"/> class.
    /// </summary>
    public Format3D()
    {
            
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Format3D"/> class.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <param name="copyOptions">The copy options.</param>
    public Format3D(Format3D other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // With IgnoreDefaults the copy takes resolved values through the getters, so a Default
        // bevel becomes a concrete type and the copy no longer depends on the source's default
        // appearance.
        var copyIgnore = copyOptions.HasFlag(CopyOptions.IgnoreDefaults);
            beveltop = copyIgnore ? other.BevelTop : other.beveltop;
            beveltopsize = copyIgnore ? other.BevelTopSize : other.beveltopsize;
            bevelbottom = copyIgnore ? other.BevelBottom : other.bevelbottom;
            bevelbottomsize = copyIgnore ? other.BevelBottomSize : other.bevelbottomsize;
            // Colors are cloned so the copy does not share ThemeColor instances with the source.
            depthcolor = copyIgnore ? other.DepthColor.CloneMember(copyOptions) : other.depthcolor.CloneMember(copyOptions);
            depth = copyIgnore ? other.Depth : other.depth;
            contourcolor = copyIgnore ? other.ContourColor.CloneMember(copyOptions) : other.contourcolor.CloneMember(copyOptions);
            contoursize = copyIgnore ? other.ContourSize : other.contoursize;
            material = copyIgnore ? other.Material : other.material;
            lighting = copyIgnore ? other.Lighting : other.lighting;
            angle = copyIgnore ? other.Angle : other.angle;
    }

    public Format3D(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer,XName name)
    {
        // Stored fields are written, so Default bevels stay Default in XML; ReadXElement must read
        // the same element and attribute names.
        return new XElement(name,
            EnumValue.ToXAttribute("material", material),
            EnumValue.ToXAttribute("lighting", lighting),
            new XAttribute("angle", angle),
            new XElement("bevel",
                EnumValue.ToXAttribute("top", beveltop),
                beveltopsize.CreateXElement("topSz"),
                EnumValue.ToXAttribute("bottom", bevelbottom),
                bevelbottomsize.CreateXElement("bottomSz")),
            new XElement("depth", new XAttribute("val", depth), depthcolor.CreateXElement(writer,"clr")),
            new XElement("contour", new XAttribute("sz", contoursize), contourcolor.CreateXElement(writer,"clr")));
    }

    internal override void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Every element read here must exist; a missing bevel, depth or contour element makes the
        // next access throw.
        material = xelement.Attribute<SurfaceMaterial>("material");
        lighting = xelement.Attribute<SurfaceLighting>("lighting");
        angle = (float)xelement.Attribute("angle");

        var bevel = xelement.Element("bevel");
        beveltop = bevel.Attribute<BevelType>("top");
        beveltopsize = bevel.Element("topSz").ToSizeF();
        bevelbottom = bevel.Attribute<BevelType>("bottom");
        bevelbottomsize = bevel.Element("bottomSz").ToSizeF();

        // The local depth shadows the field, so the field is written through this.
        var depth = xelement.Element("depth");
        this.depth = (float)depth.Attribute("val");
        this.depthcolor = new ThemeColor(depth.Element("clr"),context);

        var contour = xelement.Element("contour");
        this.contoursize = (float)contour.Attribute("sz");
        this.contourcolor = new ThemeColor(contour.Element("clr"),context);
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="Format3D"/> class with SerializationInfo and StreamingContext.
    /// This is required for .NET Core serialization.
    /// </summary>
    /// <param name="info">The serialization information.</param>
    /// <param name="context">The streaming context.</param>
    /// <exception cref="ArgumentNullException">info is null.</exception>
    internal Format3D(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Populates a SerializationInfo with the data needed to serialize the target object.
    /// </summary>
    /// <param name="info">The destination SerializationInfo to populate with data.</param>
    /// <param name="context">The source StreamingContext from which to retrieve serialization context information.</param>
    /// <exception cref="ArgumentNullException">info is null.</exception>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        
        // For copy operations resolved values are written, so pasted content does not depend on
        // the destination's default appearance.
        var isCopy = Appearance != null && Appearance.IsCopyOperation(context);
        info.AddValue("beveltop", isCopy ? BevelTop : beveltop);
        info.AddValue("beveltopsize", isCopy ? BevelTopSize : beveltopsize);
        info.AddValue("bevelbottom", isCopy ? BevelBottom : bevelbottom);
        info.AddValue("bevelbottomsize", isCopy ? BevelBottomSize : bevelbottomsize);
        info.AddValue("depthcolor", isCopy ? DepthColor : depthcolor);
        info.AddValue("depth", isCopy ? Depth : depth);
        info.AddValue("contourcolor", isCopy ? ContourColor : contourcolor);
        info.AddValue("contoursize", isCopy ? ContourSize : contoursize);
        info.AddValue("material", isCopy ? Material : material);
        info.AddValue("lighting", isCopy ? Lighting : lighting);
        info.AddValue("angle", isCopy ? Angle : angle);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        
        // The current field value is passed as the fallback, so a key missing from older data
        // keeps the initialized default.
        beveltop = info.GetValue("beveltop", beveltop);
        beveltopsize = info.GetValue("beveltopsize", beveltopsize);
        bevelbottom = info.GetValue("bevelbottom", bevelbottom);
        bevelbottomsize = info.GetValue("bevelbottomsize", bevelbottomsize);
        depthcolor = info.GetValue("depthcolor", depthcolor);
        depth = info.GetSingle("depth", depth);
        contourcolor = info.GetValue("contourcolor", contourcolor);
        contoursize = info.GetSingle("contoursize", contoursize);
        material = info.GetValue("material", material);
        lighting = info.GetValue("lighting", lighting);
        angle = info.GetSingle("angle", angle);
    }

}
