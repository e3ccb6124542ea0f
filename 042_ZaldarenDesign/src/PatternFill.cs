using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Two-colour hatch fill of an appearance: the pattern is drawn in the fore colour over the back
/// colour.
/// </summary>
[Serializable]
public sealed class PatternFill : AppearanceExtenderProvider, IPatternFill
{
    private PatternType patternType;
    private ThemeColor foreColor;
    private ThemeColor backColor;

    public PatternFill()
    {
    }

    public PatternFill(IAppearance appearance) : base(appearance)
    {
    }

    public PatternFill(PatternFill other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        patternType = other.patternType;
        foreColor = other.foreColor;
        backColor = other.backColor;
    }

    public PatternFill(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    internal PatternFill(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public PatternType PatternType
    {
        get => patternType;
        set
        {
            if (patternType != value)
            {
                Changing(AppearanceProp.None, patternType, value);
                patternType = value;
                Change();
            }
        }
    }

    public ThemeColor ForeColor
    {
        get => foreColor;
        set
        {
            if (!foreColor.Equals(value))
            {
                Changing(AppearanceProp.None, foreColor, value);
                foreColor = value;
                Change();
            }
        }
    }

    public ThemeColor BackColor
    {
        get => backColor;
        set
        {
            if (!backColor.Equals(value))
            {
                Changing(AppearanceProp.None, backColor, value);
                backColor = value;
                Change();
            }
        }
    }

    /// <summary>
    /// A swatch of <paramref name="patternType"/> in the two colours, resolved against
    /// <paramref name="drawingTheme"/>; the caller disposes it (it tiles as a texture brush).
    /// </summary>
    public static Bitmap GetBitmapFromPattern(PatternType patternType, ThemeColor foreColor, ThemeColor backColor, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
    {
        const int size = 8;
        var bitmap = new Bitmap(size, size);
        using (var g = Graphics.FromImage(bitmap))
        using (var brush = new HatchBrush(Zaldaren.Design.Appearance.HatchStyleOf(patternType), foreColor.ToColor(drawingTheme), backColor.ToColor(drawingTheme)))
        {
            g.FillRectangle(brush, 0, 0, size, size);
        }

        return bitmap;
    }

    public override void Reset()
    {
        patternType = PatternType.Default;
        foreColor = ThemeColor.Empty;
        backColor = ThemeColor.Empty;
    }

    public override XElement CreateXElement(IXWriter writer, XName? name = null) =>
        new XElement(name ?? "patFill",
            new XAttribute("type", patternType),
            foreColor.CreateXElement(writer, "fgClr"),
            backColor.CreateXElement(writer, "bgClr"));

    internal override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        patternType = xelement.Attribute<PatternType>("type");
        foreColor = xelement.Element("fgClr") is { } fg ? new ThemeColor(fg, context) : ThemeColor.Empty;
        backColor = xelement.Element("bgClr") is { } bg ? new ThemeColor(bg, context) : ThemeColor.Empty;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("patterntype", patternType);
        info.AddValue("forecolor", foreColor);
        info.AddValue("backcolor", backColor);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        patternType = info.GetValue("patterntype", patternType);
        foreColor = info.GetValue("forecolor", foreColor);
        backColor = info.GetValue("backcolor", backColor);
    }
}
