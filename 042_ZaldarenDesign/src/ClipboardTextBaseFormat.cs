/*
 * Holds a detached snapshot of a text object's base formatting: default font, text style, colours,
 * caps, alignment, spacing and margins. It also keeps the theme colours and colour scheme needed
 * to resolve theme-based colours once the source is gone. The constructor copies every value once
 * from a live ITextBaseFormat. After that the private setters are changed only by ReadXElement, so
 * there is nothing for the Changed event to report. CreateXElement and ReadXElement round-trip the
 * same attribute and child names from SerializationConstants. GetColor uses the stored theme
 * colours and scheme to turn a TextColor into a concrete Color.
 */
namespace Zaldaren.Design;

using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Xml;

[Serializable]
internal sealed class ClipboardTextBaseFormat : ITextBaseFormat
{
    public const string LocalName = "clipboardTextBaseFormat";

    /// <summary>
    /// Set from the constructor argument or rebuilt by ReadXElement from the themeColors child;
    /// GetColor resolves colours against it.
    /// </summary>
    private IThemeColors? themeColors;
    /// <summary>
    /// Passed to ThemeColor.ToColor together with themeColors and serialized as an enum attribute.
    /// </summary>
    private ThemeColorScheme themeColorScheme;

    private static class SerializationConstants
    {
        public const string ThemeColorScheme = "themeColorScheme";
        public const string DefaultFontName = "defaultFontName";
        public const string DefaultTextStyle = "defaultTextStyle";
        public const string MajorFontName = "majorFontName";
        public const string MinorFontName = "minorFontName";
        public const string DefaultFontSize = "defaultFontSize";
        public const string DefaultForeColor = "defaultForeColor";
        public const string DefaultLinkColor = "defaultLinkColor";
        public const string DefaultFontStyle = "defaultFontStyle";
        public const string DefaultSmallCaps = "defaultSmallCaps";
        public const string DefaultAllCaps = "defaultAllCaps";
        public const string DefaultTextAlign = "defaultTextAlign";
        public const string DefaultTextShadow = "defaultTextShadow";
        public const string DefaultLineSpacing = "defaultLineSpacing";
        public const string DefaultLineSpacingRule = "defaultLineSpacingRule";
        public const string DefaultFirstLineMargin = "defaultFirstLineMargin";
        public const string DefaultLeadingMargin = "defaultLeadingMargin";
        public const string DefaultSpacingBefore = "defaultSpacingBefore";
        public const string DefaultSpacingAfter = "defaultSpacingAfter";
        public const string ThemeColors = "themeColors";
    }

    /// <summary>
    /// Add and remove keep no handlers, so subscribers are never called.
    /// </summary>
    event EventHandler ITextBaseFormat.Changed
    {
        add { }
        remove { }
    }

    public string? DefaultFontName { get; private set; }
    public ITextStyleRef? DefaultTextStyle { get; private set; }
    public IThemeTextStyleFactory ThemeTextStyleFactory { get; } = null!;
    public string? MajorFontName { get; private set; }
    public string? MinorFontName { get; private set; }
    public float DefaultFontSize { get; private set; }
    public TextColor DefaultForeColor { get; private set; }
    public Color DefaultLinkColor { get; private set; }
    public FontStyle DefaultFontStyle { get; private set; }
    public bool DefaultSmallCaps { get; private set; }
    public bool DefaultAllCaps { get; private set; }
    public TextAlign DefaultTextAlign { get; private set; }
    public bool DefaultTextShadow { get; private set; }
    public float DefaultLineSpacing { get; private set; }
    public LineSpacingRule DefaultLineSpacingRule { get; private set; }
    public float DefaultFirstLineMargin { get; private set; }
    public float DefaultLeadingMargin { get; private set; }
    public float DefaultSpacingBefore { get; private set; }
    public float DefaultSpacingAfter { get; private set; }

    public ClipboardTextBaseFormat(
        ITextBaseFormat copiedFormat,
        IThemeColors themeColors,
        ThemeColorScheme themeColorScheme)
    {
        this.themeColors = themeColors;
        this.themeColorScheme = themeColorScheme;

        DefaultFontName = copiedFormat.DefaultFontName;
        // The reference is kept as given, but serialization writes only its UniqueKey. A round
        // trip therefore yields a TextStyleRef built from that key rather than the original
        // object.
        DefaultTextStyle = copiedFormat.DefaultTextStyle;
        MajorFontName = copiedFormat.MajorFontName;
        MinorFontName = copiedFormat.MinorFontName;
        DefaultFontSize = copiedFormat.DefaultFontSize;
        // This colour may be theme-based; GetColor resolves such values with the copied theme
        // colours and scheme.
        DefaultForeColor = copiedFormat.DefaultForeColor;
        DefaultLinkColor = copiedFormat.DefaultLinkColor;
        DefaultFontStyle = copiedFormat.DefaultFontStyle;
        DefaultSmallCaps = copiedFormat.DefaultSmallCaps;
        DefaultAllCaps = copiedFormat.DefaultAllCaps;
        DefaultTextAlign = copiedFormat.DefaultTextAlign;
        DefaultTextShadow = copiedFormat.DefaultTextShadow;
        DefaultLineSpacing = copiedFormat.DefaultLineSpacing;
        DefaultLineSpacingRule = copiedFormat.DefaultLineSpacingRule;
        DefaultFirstLineMargin = copiedFormat.DefaultFirstLineMargin;
        DefaultLeadingMargin = copiedFormat.DefaultLeadingMargin;
        DefaultSpacingBefore = copiedFormat.DefaultSpacingBefore;
        DefaultSpacingAfter = copiedFormat.DefaultSpacingAfter;
    }

    public ClipboardTextBaseFormat(XElement element, IXContext context) => ReadXElement(element, context);

    /// <summary>
    /// The TextColor is converted to ThemeColor and resolved against the stored colours and scheme,
    /// so the result follows the copied theme.
    /// </summary>
    public Color GetColor(TextColor textColor) => ((ThemeColor)textColor).ToColor(themeColors!, themeColorScheme);

    public XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        // Scalars become attributes. DefaultFontName, MajorFontName, MinorFontName and
        // DefaultTextStyle must be non-null here, because XAttribute rejects a null value. Floats
        // and bools are written in XmlConvert's invariant form, which the explicit casts in
        // ReadXElement parse back regardless of culture.
        var element = new XElement(
            name ?? LocalName,
            EnumValue.ToXAttribute(SerializationConstants.ThemeColorScheme, themeColorScheme),
            new XAttribute(SerializationConstants.DefaultFontName, DefaultFontName!),
            new XAttribute(SerializationConstants.DefaultTextStyle, DefaultTextStyle!.UniqueKey),
            new XAttribute(SerializationConstants.MajorFontName, MajorFontName!),
            new XAttribute(SerializationConstants.MinorFontName, MinorFontName!),
            new XAttribute(SerializationConstants.DefaultFontSize, DefaultFontSize),
            DefaultLinkColor.ToRgbXAttribute(SerializationConstants.DefaultLinkColor),
            EnumValue.ToXAttribute(SerializationConstants.DefaultFontStyle, DefaultFontStyle),
            new XAttribute(SerializationConstants.DefaultSmallCaps, DefaultSmallCaps),
            new XAttribute(SerializationConstants.DefaultAllCaps, DefaultAllCaps),
            EnumValue.ToXAttribute(SerializationConstants.DefaultTextAlign, DefaultTextAlign),
            new XAttribute(SerializationConstants.DefaultTextShadow, DefaultTextShadow),
            new XAttribute(SerializationConstants.DefaultLineSpacing, DefaultLineSpacing),
            EnumValue.ToXAttribute(SerializationConstants.DefaultLineSpacingRule, DefaultLineSpacingRule),
            new XAttribute(SerializationConstants.DefaultFirstLineMargin, DefaultFirstLineMargin),
            new XAttribute(SerializationConstants.DefaultLeadingMargin, DefaultLeadingMargin),
            new XAttribute(SerializationConstants.DefaultSpacingBefore, DefaultSpacingBefore),
            new XAttribute(SerializationConstants.DefaultSpacingAfter, DefaultSpacingAfter));

        // The fore colour is written as a child element produced by TextColor itself, and
        // ReadXElement reads it back from an element of the same name.
        element.Add(DefaultForeColor.CreateXElement(writer, SerializationConstants.DefaultForeColor));

        // Theme colours are written only when the instance implements IXSerializable. Otherwise
        // the element has no themeColors child, and ReadXElement leaves themeColors as it was.
        if (this.themeColors is IXSerializable xSerializable)
        {
            element.Add(xSerializable.CreateXElement(writer, SerializationConstants.ThemeColors));
        }

        return element;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        // Every formatting value is overwritten here. themeColors changes only when the child
        // element exists, so reading into an existing instance can keep its earlier theme colours.
        themeColorScheme = element.Attribute<ThemeColorScheme>(SerializationConstants.ThemeColorScheme);

        // String attributes use nullable casts, so a missing attribute yields null.
        // DefaultTextStyle is still wrapped in a new TextStyleRef even then.
        DefaultFontName = (string?)element.Attribute(SerializationConstants.DefaultFontName);
        DefaultTextStyle = new TextStyleRef((string?)element.Attribute(SerializationConstants.DefaultTextStyle));

        MajorFontName = (string?)element.Attribute(SerializationConstants.MajorFontName);
        MinorFontName = (string?)element.Attribute(SerializationConstants.MinorFontName);

        // The float and bool casts target non-nullable types, so a missing attribute throws rather
        // than becoming zero or false.
        DefaultFontSize = (float)element.Attribute(SerializationConstants.DefaultFontSize)!;

        // The defaultForeColor child must be present; TextColor reads its own content from it
        // using the context.
        DefaultForeColor = new TextColor(element.Element(SerializationConstants.DefaultForeColor)!, context);

        // The link colour is parsed back from the RGB form that ToRgbXAttribute wrote.
        DefaultLinkColor = element.Attribute(SerializationConstants.DefaultLinkColor).ToColor();
        DefaultFontStyle = element.Attribute<FontStyle>(SerializationConstants.DefaultFontStyle);
        DefaultSmallCaps = (bool)element.Attribute(SerializationConstants.DefaultSmallCaps)!;
        DefaultAllCaps = (bool)element.Attribute(SerializationConstants.DefaultAllCaps)!;
        DefaultTextAlign = element.Attribute<TextAlign>(SerializationConstants.DefaultTextAlign);
        DefaultTextShadow = (bool)element.Attribute(SerializationConstants.DefaultTextShadow)!;
        DefaultLineSpacing = (float)element.Attribute(SerializationConstants.DefaultLineSpacing)!;
        DefaultLineSpacingRule = element.Attribute<LineSpacingRule>(SerializationConstants.DefaultLineSpacingRule);
        DefaultFirstLineMargin = (float)element.Attribute(SerializationConstants.DefaultFirstLineMargin)!;
        DefaultLeadingMargin = (float)element.Attribute(SerializationConstants.DefaultLeadingMargin)!;
        DefaultSpacingBefore = (float)element.Attribute(SerializationConstants.DefaultSpacingBefore)!;
        DefaultSpacingAfter = (float)element.Attribute(SerializationConstants.DefaultSpacingAfter)!;

        var themeColorsEl = element.Element(SerializationConstants.ThemeColors);
        if (themeColorsEl != null)
        {
            // The colours are rebuilt as a ThemeColors instance, whatever type originally wrote
            // them.
            themeColors = new ThemeColors(themeColorsEl, context);
        }
    }
}
