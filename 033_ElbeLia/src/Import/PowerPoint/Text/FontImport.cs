/*
 * Holds character formatting for text imported from PowerPoint. It can be built from run
 * properties, from a shape-style font reference, or from another import, and each flag, color and
 * size stays null when the source leaves it unset. Inherited layers a child level over a parent
 * one, property by property, so a chain can sit on top of PowerPointDefault. Name picks a font for
 * a script type through a FontSchemeImport and falls back to the Latin font.
 * StorylineThemeFontReferenceOrName turns that name into "+major" or "+minor" when it equals one
 * of the slide's theme fonts.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using SchemeColorValues = ElbeLia.Import.PowerPoint.OpenXml.SchemeColorValues;

namespace ElbeLia.Import.PowerPoint.Text;

internal class FontImport
{
    /// <summary>
    /// Size in points that PowerPointDefault uses. Size and Spacing on instances are in points too,
    /// converted from the XML's hundredths.
    /// </summary>
    public const float DefaultSize = 18;

    /// <summary>
    /// A fully specified base level: minor theme fonts for Latin, East Asian and complex script, no
    /// symbol font, every flag false, no capitalization, no highlight, the Text1 scheme color and
    /// zero spacing. Each call builds a new instance.
    /// </summary>
    public static FontImport PowerPointDefault
    {
        get
        {
            return new FontImport(new FontSpecification(FontScriptAndCollection.LatinMinor), new FontSpecification(FontScriptAndCollection.EastAsianMinor), new FontSpecification(FontScriptAndCollection.ComplexScriptMinor), null, false, false, false, false, false, false, CapitalizationType.None, null, new SchemeColorImport(SchemeColorValues.Text1), DefaultSize, 0);
        }
    }

    /// <summary>
    /// Returns the other argument when one side is null, and null when both are. Otherwise each
    /// child value wins unless it is unset. For example, parent Bold true with child Bold null
    /// gives true, while child Bold false gives false.
    /// </summary>
    public static FontImport Inherited(FontImport parent, FontImport child)
    {
        if (parent == null)
        {
            return child;
        }

        if (child == null)
        {
            return parent;
        }

        // CapitalizationType is not nullable, so NotSet plays the role of null here.
        var capitalizationType = child.CapitalizationType == CapitalizationType.NotSet
            ? parent.CapitalizationType
            : child.CapitalizationType;
        var latinFontSpecification = FontSpecification.Inherited(parent.LatinFontSpecification,
            child.LatinFontSpecification);
        var eastAsianFontSpecification = FontSpecification.Inherited(parent.EastAsianFontSpecification,
            child.EastAsianFontSpecification);
        var complexScriptFontSpecification = FontSpecification.Inherited(parent.ComplexScriptFontSpecification,
            child.ComplexScriptFontSpecification);
        var symbolFontSpecification = FontSpecification.Inherited(parent.SymbolFontSpecification,
            child.SymbolFontSpecification);

        var bold = child.Bold ?? parent.Bold;
        var italic = child.Italic ?? parent.Italic;
        var underline = child.Underline ?? parent.Underline;
        var strikeOut = child.StrikeOut ?? parent.StrikeOut;
        var subscript = child.Subscript ?? parent.Subscript;
        var superscript = child.Superscript ?? parent.Superscript;
        var parentFontCapitalization = capitalizationType;
        var highlightColorImport = child.HighlightColorImport ?? parent.HighlightColorImport;
        var textColorImport = child.TextColorImport ?? parent.TextColorImport;
        var size = child.Size ?? parent.Size;
        var spacing = child.Spacing ?? parent.Spacing;
        return new FontImport(latinFontSpecification, eastAsianFontSpecification,
            complexScriptFontSpecification, symbolFontSpecification, bold, italic,
            underline, strikeOut, subscript, superscript,
            parentFontCapitalization, highlightColorImport, textColorImport, size, spacing);
    }

    private FontSpecification LatinFontSpecification { get; }

    private FontSpecification EastAsianFontSpecification { get; }

    private FontSpecification ComplexScriptFontSpecification { get; }

    private FontSpecification SymbolFontSpecification { get; }

    public bool? Bold { get; }

    public bool? Italic { get; }

    public bool? Underline { get; }

    public bool? StrikeOut { get; }

    /// <summary>
    /// Null and false both leave a flag off. Subscript, superscript and capitalization have no
    /// FontStyle bit and are not reflected here.
    /// </summary>
    public FontStyle FontStyle
    {
        get
        {
            var fontStyle = FontStyle.Regular;
            if (Bold == true)
            {
                fontStyle = fontStyle | FontStyle.Bold;
            }

            if (Italic == true)
            {
                fontStyle = fontStyle | FontStyle.Italic;
            }

            if (Underline == true)
            {
                fontStyle = fontStyle | FontStyle.Underline;
            }

            if (StrikeOut == true)
            {
                fontStyle = fontStyle | FontStyle.Strikeout;
            }

            return fontStyle;
        }
    }

    public bool? Subscript { get; }

    public bool? Superscript { get; }

    public CapitalizationType CapitalizationType { get; }

    public ColorImport HighlightColorImport { get; }

    public ColorImport TextColorImport { get; }

    public float? Size { get; }

    public float? Spacing { get; }

    public FontImport(FontSpecification latinFontSpecification, FontSpecification eastAsianFontSpecification,
        FontSpecification complexScriptFontSpecification, FontSpecification symbolFontSpecification, bool? bold,
        bool? italic, bool? underline, bool? strikeOut, bool? subscript, bool? superscript,
        CapitalizationType capitalizationType, ColorImport highlightColorImport, ColorImport textColorImport,
        float? size, float? spacing)
    {
        LatinFontSpecification = latinFontSpecification;
        EastAsianFontSpecification = eastAsianFontSpecification;
        ComplexScriptFontSpecification = complexScriptFontSpecification;
        SymbolFontSpecification = symbolFontSpecification;
        Bold = bold;
        Italic = italic;
        Underline = underline;
        StrikeOut = strikeOut;
        Subscript = subscript;
        Superscript = superscript;
        CapitalizationType = capitalizationType;
        HighlightColorImport = highlightColorImport;
        TextColorImport = textColorImport;
        Size = size;
        Spacing = spacing;
    }

    /// <summary>
    /// Reads one run-properties element. Attributes that are absent leave their property null, or
    /// NotSet for capitalization, so Inherited can take the parent's value.
    /// </summary>
    public FontImport(TextCharacterPropertiesType runProperties)
    {
        if (runProperties == null)
        {
            throw new ArgumentNullException(nameof(runProperties));
        }

        LatinFontSpecification = GetFontSpecification<LatinFont>(runProperties);
        EastAsianFontSpecification = GetFontSpecification<EastAsianFont>(runProperties);
        ComplexScriptFontSpecification = GetFontSpecification<ComplexScriptFont>(runProperties);
        SymbolFontSpecification = GetFontSpecification<SymbolFont>(runProperties);
        Bold = OpenXmlTypes.Nullable(runProperties.Bold);
        Italic = OpenXmlTypes.Nullable(runProperties.Italic);
        // Every underline kind other than None collapses to true, so double and wavy underlines
        // become plain underline.
        var underlineValue = OpenXmlTypes.Nullable(runProperties.Underline);
        if (underlineValue != null)
        {
            Underline = underlineValue != TextUnderlineValues.None;
        }

        Size = OpenXmlTypes.PointsFromHundredths(runProperties.FontSize);
        Spacing = OpenXmlTypes.PointsFromHundredths(runProperties.Spacing);
        // Only the sign of the baseline is used. A negative value gives Subscript true and
        // Superscript false, a positive value gives the reverse, and zero sets both false.
        var baselineValue = OpenXmlTypes.FloatFromPowerPointPercentage(runProperties.Baseline);
        if (baselineValue != null)
        {
            Subscript = baselineValue < 0;
            Superscript = baselineValue > 0;
        }

        TextColorImport = ColorImportFromRunProperties(runProperties);
        var capital = OpenXmlTypes.Nullable(runProperties.Capital);
        // Unknown caps values map to NotSet just like a missing attribute, so they inherit instead
        // of clearing.
        CapitalizationType = capital is { } valueCapilization
            ? valueCapilization switch
            {
                TextCapsValues.None => CapitalizationType.None,
                TextCapsValues.Small => CapitalizationType.SmallCaps,
                TextCapsValues.All => CapitalizationType.AllCaps,
                _ => CapitalizationType.NotSet
            }
            : CapitalizationType.NotSet;
        // Every strike kind other than NoStrike, single or double, counts as strike-out.
        var strike = OpenXmlTypes.Nullable(runProperties.Strike);
        if (strike != null)
        {
            StrikeOut = strike != TextStrikeValues.NoStrike;
        }

        // Only the first highlight element is read.
        var highlight = runProperties.Elements<Highlight>().FirstOrDefault();
        if (highlight != null)
        {
            HighlightColorImport = ColorImport.FromAnyChild(highlight);
        }
    }

    /// <summary>
    /// Takes the trimmed typeface of the first font child of the given type.
    /// FromNameOrPowerPointThemeCode decides whether it is a literal name or a theme code. It
    /// returns null when the element or typeface is missing, which lets Inherited fall back to the
    /// parent.
    /// </summary>
    private static FontSpecification GetFontSpecification<TTextFontType>(TextCharacterPropertiesType runProperties)
        where TTextFontType : TextFontType
    {
        var font = runProperties.GetFirstChild<TTextFontType>() as TextFontType;
        var textFontName = OpenXmlTypes.Nullable(font?.Typeface)?.Trim();
        if (textFontName != null)
        {
            return FontSpecification.FromNameOrPowerPointThemeCode(textFontName);
        }

        return null;
    }

    /// <summary>
    /// Builds a level from a style font reference. Only the Latin specification is set, taken from
    /// the reference's collection index with no script, and a missing index becomes None. The
    /// override color wins over the reference's first child color. A null reference leaves
    /// everything except bold, italic and capitalization unset.
    /// </summary>
    public FontImport(FontReference fontReference, bool? bold = null, bool? italic = null,
        ColorImport colorImportOverride = null)
    {
        if (fontReference != null)
        {
            var fontCollectionIndexValues =
                OpenXmlTypes.Nullable(fontReference.Index) ?? FontCollectionIndexValues.None;
            var fontScriptAndCollection =
                new FontScriptAndCollection(null, fontCollectionIndexValues);
            LatinFontSpecification = new FontSpecification(fontScriptAndCollection);
            TextColorImport = colorImportOverride ??
                              (fontReference.HasChildren
                                  ? ColorImport.FromColorChoiceElement(fontReference.FirstChild)
                                  : null);
        }

        Bold = bold;
        Italic = italic;
        CapitalizationType = CapitalizationType.NotSet;
    }

    /// <summary>
    /// Copies every formatting value but replaces the fonts with one explicit Latin name. The East
    /// Asian, complex-script and symbol specifications are not copied and stay null, so Name
    /// returns this Latin name for every script. An empty name also throws ArgumentNullException.
    /// </summary>
    public FontImport(FontImport fontImport, string latinName)
    {
        if (fontImport == null)
        {
            throw new ArgumentNullException(nameof(fontImport));
        }

        if (string.IsNullOrEmpty(latinName))
        {
            throw new ArgumentNullException(nameof(latinName));
        }

        LatinFontSpecification = new FontSpecification(latinName);
        Bold = fontImport.Bold;
        Italic = fontImport.Italic;
        Underline = fontImport.Underline;
        Size = fontImport.Size;
        Spacing = fontImport.Spacing;
        Subscript = fontImport.Subscript;
        Superscript = fontImport.Superscript;
        TextColorImport = fontImport.TextColorImport;
        CapitalizationType = fontImport.CapitalizationType;
        StrikeOut = fontImport.StrikeOut;
        HighlightColorImport = fontImport.HighlightColorImport;
    }

    /// <summary>
    /// Returns null when the run has no fill, so the color can be inherited. A gradient becomes its
    /// widest band's color and a solid fill gives its color. Any other fill kind becomes black.
    /// </summary>
    private static ColorImport ColorImportFromRunProperties(TextCharacterPropertiesType runProperties)
    {
        var fillImport = FillImport.FromAnyChild(null, null, runProperties);
        if (fillImport == null)
        {
            return null;
        }

        if (fillImport is GradientFillImport gradientFillImport)
        {
            return WidestGradientColor(gradientFillImport);
        }

        if (fillImport is SolidFillImport solidFillImport)
        {
            return solidFillImport.ColorImport;
        }

        return new ColorImport(Color.Black);
    }

    /// <summary>
    /// Picks the color of the stop that begins the widest gap between consecutive stops. For
    /// positions 0, 0.2, 0.9 and 1.0 the gaps are 0.2, 0.7 and 0.1, so stop 1 is chosen. With one
    /// or two stops the first stop's color is returned. Ties keep the earlier stop because the
    /// comparison is strict.
    /// </summary>
    private static ColorImport WidestGradientColor(GradientFillImport gradientFillImport)
    {
        var gradientStops = gradientFillImport.GradientStops;
        if (gradientStops == null || gradientStops.Count == 0)
        {
            return new FallbackColorImport();
        }

        var colorImport = gradientStops[0].ColorImport;
        if (gradientStops.Count > 2)
        {
            var width = gradientStops[1].Position - gradientStops[0].Position;
            for (var i = 1; i < gradientStops.Count - 1; i++)
            {
                var tempWidth = gradientStops[i + 1].Position - gradientStops[i].Position;
                if (tempWidth > width)
                {
                    colorImport = gradientStops[i].ColorImport;
                    width = tempWidth;
                }
            }
        }

        return colorImport;
    }

    /// <summary>
    /// Uses the specification for the requested script when it exists, and otherwise the Latin one.
    /// It returns null when neither applies. With keepMissingFonts false, a name that is not
    /// installed is replaced by Calibri, or by Symbol for the symbol script.
    /// </summary>
    public string Name(FontSchemeImport fontSchemeImport, ScriptType scriptType, bool keepMissingFonts = true)
    {
        if ((scriptType == ScriptType.EastAsian) && (EastAsianFontSpecification != null))
        {
            var name = EastAsianFontSpecification.Name(fontSchemeImport);
            if (!keepMissingFonts && !Zaldaren.Drawing.Text.Fonts.IsInstalled(name))
            {
                return "Calibri";
            }

            return name;
        }

        if ((scriptType == ScriptType.ComplexScript) && (ComplexScriptFontSpecification != null))
        {
            var name = ComplexScriptFontSpecification.Name(fontSchemeImport);
            if (!keepMissingFonts && !Zaldaren.Drawing.Text.Fonts.IsInstalled(name))
            {
                return "Calibri";
            }

            return name;
        }

        if ((scriptType == ScriptType.Symbol) && (SymbolFontSpecification != null))
        {
            // The symbol font uses ExplicitName rather than resolving through the scheme.
            var name = SymbolFontSpecification.ExplicitName;
            if (!keepMissingFonts && !Zaldaren.Drawing.Text.Fonts.IsInstalled(name))
            {
                return "Symbol";
            }

            return name;
        }

        if (LatinFontSpecification != null)
        {
            var name = LatinFontSpecification.Name(fontSchemeImport);
            if (!keepMissingFonts && !Zaldaren.Drawing.Text.Fonts.IsInstalled(name))
            {
                return "Calibri";
            }

            return name;
        }

        return null;
    }

    /// <summary>
    /// Calls Name with missing fonts kept. The comparison is ordinal and case-sensitive, and major
    /// is checked first, so a name equal to both theme fonts yields "+major".
    /// </summary>
    public string StorylineThemeFontReferenceOrName(FontSchemeImport fontSchemeImport, ISlideBase slideBase,
        ScriptType scriptType)
    {
        var name = Name(fontSchemeImport, scriptType);
        if (name == null)
        {
            return null;
        }

        if (name.Equals(slideBase.ThemeFonts.MajorFontName))
        {
            return "+major";
        }

        if (name.Equals(slideBase.ThemeFonts.MinorFontName))
        {
            return "+minor";
        }

        return name;
    }
}
