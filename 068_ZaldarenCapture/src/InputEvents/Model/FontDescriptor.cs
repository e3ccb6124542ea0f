using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// The font of a control that was typed into, kept with a recorded step (the recording's step
/// actions clone it and write it as their "font" element). The plain counterpart of the DataModel
/// generation's FontDescriptor, whose caret-height estimates it shares.
/// </summary>
[Serializable]
public sealed class FontDescriptor : IFontDescriptor, IXElementCreator
{
    public FontDescriptor(string name, float size, GraphicsUnit unit, FontStyle style)
    {
        Name = name;
        Size = size;
        Unit = unit;
        Style = style;
    }

    public FontDescriptor(FontDescriptor other, CopyOptions copyOptions)
        : this(other.Name, other.Size, other.Unit, other.Style)
    {
        InternalLeading = other.InternalLeading;
    }

    public FontDescriptor(XElement xelement, IXContext context)
        : this((string)xelement.Attribute("name"), (float)xelement.Attribute("size"),
               (GraphicsUnit)(int)xelement.Attribute("unit"), (FontStyle)(int)xelement.Attribute("style"))
    {
        InternalLeading = (float?)xelement.Attribute("internalLeading") ?? 0f;
    }

    public XElement CreateXElement(IXWriter writer, XName name = null) => new XElement(name ?? "font",
        new XAttribute("name", Name ?? string.Empty),
        new XAttribute("size", Size),
        new XAttribute("unit", (int)Unit),
        new XAttribute("style", (int)Style),
        new XAttribute("internalLeading", InternalLeading));

    public string Name { get; set; }
    public float Size { get; set; }
    public GraphicsUnit Unit { get; set; }
    public FontStyle Style { get; set; }
    public float InternalLeading { get; set; }

    public Font GetFont() => new Font(Name, Size, Style, Unit);

    public override string ToString() =>
        string.Format("{0}, {1} {2} , {3}", Name, Size, Unit.ToHumanReadableString(), Style.ToHumanReadableString());

    /// <summary>
    /// Estimates the em size of a regular font from the height of its caret.
    /// </summary>
    public static Zaldaren.Drawing.DisplayUnit GetFontSizeFromCaretHeight(string fontName, Zaldaren.Drawing.DisplayUnit caretHeight) =>
        GetFontSizeFromCaretHeight(fontName, caretHeight, FontStyle.Regular);

    public static Zaldaren.Drawing.DisplayUnit GetFontSizeFromCaretHeight(string fontName, Zaldaren.Drawing.DisplayUnit caretHeight, FontStyle fontStyle) =>
        Zaldaren.Capture.DataModel.InputEvents.FontDescriptor.GetFontSizeFromCaretHeight(fontName, caretHeight, fontStyle);

    public static float GetFontInternalLeadingFromCaretHeight(string fontName, Zaldaren.Drawing.DisplayUnit caretHeight, FontStyle fontStyle) =>
        Zaldaren.Capture.DataModel.InputEvents.FontDescriptor.GetFontInternalLeadingFromCaretHeight(fontName, caretHeight, fontStyle);
}
