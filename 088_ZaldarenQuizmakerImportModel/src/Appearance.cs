/*
 * Builds a serializable snapshot of a shape's fill, line, text color, font and effect settings
 * from a source object. Values are read by name through the ImportBase helpers, and nested style
 * objects are wrapped in their own model classes such as Gradient, Solid, PatternFill,
 * PictureFill, ThemeColor, Shadow and LineStyle. The slide object is handed to each nested wrapper
 * and also supplies the size used for the default font size. tempFolder goes to the picture fill
 * and the background style. MatchesFill then compares two snapshots by their fill alone.
 */
using System;
using System.Drawing;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public class Appearance : ImportBase
{
    /// <summary>
    /// Many settings are read from a lowercase field when the source type has one, and otherwise
    /// from the matching PascalCase property. This lets the same constructor accept source objects
    /// that expose either form.
    /// </summary>
    public Appearance(object appearance, string tempFolder, object slide)
    {
        this.FillType = GetProperty<int>(appearance, "FillType");
        // The overlay fill type is read only from the field, with no property fallback.
        this.OverlayFillType = GetField<int>(appearance, "overlayfilltype");
        this.GradientOverlayFill = new Gradient(GetProperty<object>(appearance, "GradientOverlayFill"), slide);
        this.SolidFill = new Solid(GetProperty<object>(appearance, "SolidFill"), slide);
        this.GradientFill = new Gradient(GetProperty<object>(appearance, "GradientFill"), slide);
        this.PatternFill = new PatternFill(GetProperty<object>(appearance, "PatternFill"), slide);
        // The picture fill receives the whole appearance object rather than a single property,
        // together with the temp folder.
        this.PictureFill = new PictureFill(appearance, tempFolder, slide);
        this.LineType = GetProperty<int>(appearance, "LineType");
        this.SolidLine = new Solid(GetProperty<object>(appearance, "SolidLine"), slide);
        this.GradientLine = new Gradient(GetProperty<object>(appearance, "GradientLine"), slide);
        this.LineStyle = new LineStyle(GetProperty<object>(appearance, "LineStyle"));
        this.ForeColor = new ThemeColor(HasField(appearance, "forecolor") ? GetField<object>(appearance, "forecolor") : GetProperty<object>(appearance, "ForeColor"), slide);
        this.LinkColor = new ThemeColor(HasField(appearance, "linkcolor") ? GetField<object>(appearance, "linkcolor") : GetProperty<object>(appearance, "LinkColor"), slide);
        // BackgroundStyle is itself an Appearance, so building one runs this constructor again on
        // the nested object. BackgroundStyle is left null when the source value is null.
        var back = HasField(appearance, "backgroundstyle") ? GetField<object>(appearance, "backgroundstyle") : GetProperty<object>(appearance, "BackgroundStyle");
        if (back is not null)
        {
            this.BackgroundStyle = new BackgroundStyle(back, tempFolder, slide);
        }

        this.DefaultFontName = HasField(appearance, "defaultfontname") ? GetField<string>(appearance, "defaultfontname") : GetProperty<string>(appearance, "DefaultFontName");
        this.DefaultForeColor = new ThemeColor(HasField(appearance, "defaultforecolor") ? GetField<object>(appearance, "defaultforecolor") : GetProperty<object>(appearance, "DefaultForeColor"), slide);
        // Unlike the other colors, the default link color is stored as a plain Color and is not
        // wrapped in a ThemeColor.
        this.DefaultLinkColor = HasField(appearance, "defaultlinkcolor") ? GetField<Color>(appearance, "defaultlinkcolor") : GetProperty<Color>(appearance, "DefaultLinkColor");
        // The slide's Size is read on every construction because the property fallback for the
        // default font size passes it as a SizeF to GetDefaultFontSize. For a 720x540 slide, the
        // argument is SizeF(720, 540).
        var slideSize = GetProperty<Size>(slide, "Size");
        this.DefaultFontSize = HasField(appearance, "defaultfontsize") ? GetField<float>(appearance, "defaultfontsize") : InvokeMethod<float>(appearance, "GetDefaultFontSize", new SizeF(slideSize.Width, slideSize.Height));
        this.DefaultFontStyle = HasField(appearance, "defaultfontstyle") ? GetField<FontStyle>(appearance, "defaultfontstyle") : GetProperty<FontStyle>(appearance, "DefaultFontStyle");
        this.Shadow = new Shadow(GetProperty<object>(appearance, "Shadow"), slide);
        this.ReflectionType = HasField(appearance, "reflectiontype") ? GetField<int>(appearance, "reflectiontype") : GetProperty<int>(appearance, "ReflectionType");
        this.GlowType = HasField(appearance, "glowtype") ? GetField<int>(appearance, "glowtype") : GetProperty<int>(appearance, "GlowType");
        this.GlowColor = new ThemeColor(HasField(appearance, "glowcolor") ? GetField<object>(appearance, "glowcolor") : GetProperty<object>(appearance, "GlowColor"), slide);
        this.GlowSpread = HasField(appearance, "glowspread") ? GetField<int>(appearance, "glowspread") : GetProperty<int>(appearance, "GlowSpread");
        this.SoftEdgeType = HasField(appearance, "softedgetype") ? GetField<int>(appearance, "softedgetype") : GetProperty<int>(appearance, "SoftEdgeType");
        this.SoftEdgeSpread = HasField(appearance, "softedgespread") ? GetField<float>(appearance, "softedgespread") : GetProperty<float>(appearance, "SoftEdgeSpread");
        this.QuickStyleGuid = HasField(appearance, "quickstyleguid") ? GetField<Guid>(appearance, "quickstyleguid") : GetProperty<Guid>(appearance, "QuickStyleGuid");
    }

    public BackgroundStyle BackgroundStyle { get; private set; }

    public string DefaultFontName { get; private set; }

    public float DefaultFontSize { get; private set; }

    public FontStyle DefaultFontStyle { get; private set; }

    public ThemeColor DefaultForeColor { get; private set; }

    public Color DefaultLinkColor { get; private set; }

    public int FillType { get; private set; }

    public int OverlayFillType { get; private set; }

    public Gradient GradientOverlayFill { get; private set; }

    public ThemeColor ForeColor { get; private set; }

    public ThemeColor GlowColor { get; private set; }

    public int GlowSpread { get; private set; }

    public int GlowType { get; private set; }

    public Gradient GradientFill { get; private set; }

    public PatternFill PatternFill { get; private set; }

    public Gradient GradientLine { get; private set; }

    public LineStyle LineStyle { get; private set; }

    public int LineType { get; private set; }

    public ThemeColor LinkColor { get; private set; }

    public PictureFill PictureFill { get; private set; }

    public int ReflectionType { get; private set; }

    public Shadow Shadow { get; private set; }

    public float SoftEdgeSpread { get; private set; }

    public int SoftEdgeType { get; private set; }

    public Solid SolidFill { get; private set; }

    public Solid SolidLine { get; private set; }

    public Guid QuickStyleGuid { get; private set; }

    /// <summary>
    /// Reports whether two appearances paint the same fill, comparing only the sub-fill that the
    /// shared FillType selects. Line, color, font and effect settings are ignored.
    /// </summary>
    public bool MatchesFill(Appearance appearance2)
    {
        // Different fill types never match, so the per-type comparison below runs only when both
        // sides agree.
        if (this.FillType != appearance2.FillType)
        {
            return false;
        }

        // Types 1 and 5 carry no fill data to compare, so equal types are enough. For example, two
        // appearances with FillType 5 match even if their SolidFill values differ.
        switch (this.FillType)
        {
            case 1: //none
            case 5: //background
                return true;
            case 2: // solid
                return this.SolidFill.Matches(appearance2.SolidFill);
            case 3 or 0:
                //gradient could be image(0) or path(3)
                return this.GradientFill.Matches(appearance2.GradientFill);
            case 4: // picture
                return this.PictureFill.Matches(appearance2.PictureFill);
        }

        // Any FillType not listed in the switch counts as a match once the types are equal.
        return true;
    }
}
