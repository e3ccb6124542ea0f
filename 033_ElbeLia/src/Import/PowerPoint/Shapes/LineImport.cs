/*
 * Models the outline of an imported PowerPoint shape, with every property nullable so that "not
 * set in this element" stays apart from an explicit value. One constructor parses an OpenXml
 * line-properties element into these values, and the static Inherited merges a child over a parent
 * one property at a time. ToLineStyle turns the result into a drawing line style, filling any
 * remaining nulls from the class defaults. Wider chooses between two outlines by visibility and
 * weight, and ReplaceColorPlaceholder rebuilds the outline around a substituted fill through the
 * copy constructor.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.OpenXml;
using Color = System.Drawing.Color;

namespace ElbeLia.Import.PowerPoint.Shapes;

/// <summary>
/// Instances are immutable: every property is get-only, so each change (merge, fill swap) produces
/// a new instance.
/// </summary>
internal class LineImport
{
    /// <summary>
    /// Defaults used in two places: PowerPointDefault copies them in as explicit values, and
    /// ToLineStyle falls back to them for any property still null after inheritance.
    /// </summary>
    private const bool DefaultVisible = false;
    public const float DefaultWeight = 1.5f;
    private const CompoundType DefaultCompoundType = Zaldaren.Enums.CompoundType.Simple;
    private const DashType DefaultDashType = Zaldaren.Enums.DashType.Solid;
    private const CapType DefaultCapType = Zaldaren.Enums.CapType.Flat;
    private const JoinType DefaultJoinType = Zaldaren.Enums.JoinType.Default;
    private const ArrowSize DefaultArrowBeginSize = ArrowSize.Default;
    private const ArrowType DefaultArrowBeginType = ArrowType.None;
    private const ArrowSize DefaultArrowEndSize = ArrowSize.Default;
    private const ArrowType DefaultArrowEndType = ArrowType.None;

    // Used when there is no outline (e.g., line style is set to none/<a:noFill />).
    public static LineImport None() => new(
        false,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);

    /// <summary>
    /// Every property is non-null here, so passing this as the parent to Inherited gives a result
    /// with no nulls, whatever the child leaves unset. Its fill is the shared black solid
    /// DefaultFillImport; it is read at call time, after the static initializers below have run.
    /// </summary>
    public static LineImport PowerPointDefault() => new(
        DefaultVisible,
        DefaultFillImport,
        DefaultWeight,
        DefaultCompoundType,
        DefaultDashType,
        DefaultCapType,
        DefaultJoinType,
        DefaultArrowBeginSize,
        DefaultArrowBeginType,
        DefaultArrowEndSize,
        DefaultArrowEndType);

    /// <summary>
    /// When both sides are present, each property is taken from the child if set, else from the
    /// parent. Example: child Weight 3 with DashType null, parent Weight 1.5 with DashType Dash,
    /// gives Weight 3 and Dash. FillImport is taken whole, not merged inside.
    /// </summary>
    public static LineImport Inherited(LineImport parent, LineImport child)
    {
        // A null parent returns the child instance itself, not a copy, and two nulls return null.
        if (parent == null)
        {
            return child;
        }

        if (child == null)
        {
            return parent;
        }

        var visible = child.Visible ?? parent.Visible;
        var fillImport = child.FillImport ?? parent.FillImport;
        var weight = child.Weight ?? parent.Weight;
        var compoundType = child.CompoundType ?? parent.CompoundType;
        var dashType = child.DashType ?? parent.DashType;
        var capType = child.CapType ?? parent.CapType;
        var joinType = child.JoinType ?? parent.JoinType;
        var arrowBeginSize = child.ArrowBeginSize ?? parent.ArrowBeginSize;
        var arrowBeginType = child.ArrowBeginType ?? parent.ArrowBeginType;
        var arrowEndSize = child.ArrowEndSize ?? parent.ArrowEndSize;
        var arrowEndType = child.ArrowEndType ?? parent.ArrowEndType;

        var inheritedLineStyle = new LineImport(
            visible,
            fillImport,
            weight,
            compoundType,
            dashType,
            capType,
            joinType,
            arrowBeginSize,
            arrowBeginType,
            arrowEndSize,
            arrowEndType);

        return inheritedLineStyle;
    }

    /// <summary>
    /// A null Visible counts as visible here, because only an explicit false is treated as hidden.
    /// A missing weight counts as DefaultWeight. Example: base visible at 2 pt with other visible
    /// at 3 pt returns other; other at 2 pt returns base, since ties keep base.
    /// </summary>
    public static LineImport Wider(LineImport baseLineImport, LineImport otherLineImport)
    {
        // Weights are read through ?. before the null checks, so a null argument gives 1.5 instead
        // of throwing.
        var baseWeight = baseLineImport?.Weight ?? DefaultWeight;
        var otherWeight = otherLineImport?.Weight ?? DefaultWeight;

        if (baseLineImport == null || baseLineImport.Visible == false)
        {
            // A hidden or null base yields other unchanged, even when other is itself null or
            // hidden.
            return otherLineImport;
        }

        return otherLineImport == null || otherLineImport.Visible == false || otherWeight <= baseWeight
            ? baseLineImport
            : otherLineImport;
    }

    /// <summary>
    /// Null means the element did not say, so a parent may supply it. False means an explicit
    /// noFill.
    /// </summary>
    public bool? Visible { get; }

    public FillImport FillImport { get; }

    public float? Weight { get; }

    /// <summary>
    /// The remaining properties are private and readable only inside this class, which is why the
    /// fill-swapping copy constructor below is needed to carry them over.
    /// </summary>
    private CompoundType? CompoundType { get; }

    private DashType? DashType { get; }

    private CapType? CapType { get; }

    private JoinType? JoinType { get; }

    private ArrowSize? ArrowBeginSize { get; }

    private ArrowType? ArrowBeginType { get; }

    private ArrowSize? ArrowEndSize { get; }

    private ArrowType? ArrowEndType { get; }

    /// <summary>
    /// Ranges from 0 to 2. An end counts only when its type is set and is not None, so an unset end
    /// and an explicit None both add nothing.
    /// </summary>
    public int ArrowheadCount
    {
        get
        {
            int Count(ArrowType arrowType) => arrowType is not ArrowType.None ? 1 : 0;
            return Count(ArrowBeginType ?? ArrowType.None) + Count(ArrowEndType ?? ArrowType.None);
        }
    }

    /// <summary>
    /// Visible and FillImport are not carried into the returned style; only geometry, dash, cap,
    /// join and arrow settings are.
    /// </summary>
    public ILineStyle ToLineStyle()
    {
        // Weight is stored in points and converted to pixels here.
        var lineWidth = DeviceIndependentUnit.Convert(Weight ?? DefaultWeight)
            .FromPoints()
            .ToPixels();

        // Clamped to at least 1, so a hairline whose pixel width comes out below 1 (or a weight of
        // 0) is still drawn 1 pixel wide.
        var lineWidthFloat = Math.Max(1f, (float)lineWidth);

        var lineStyle = new LineStyle
        {
            LineWidth = lineWidthFloat,
            LineCompoundType = CompoundType ?? DefaultCompoundType,
            LineDashType = DashType ?? DefaultDashType,
            LineCapType = CapType ?? DefaultCapType,
            LineJoinType = JoinType ?? DefaultJoinType,
            ArrowBeginSize = ArrowBeginSize ?? DefaultArrowBeginSize,
            ArrowBeginType = ArrowBeginType ?? DefaultArrowBeginType,
            ArrowEndSize = ArrowEndSize ?? DefaultArrowEndSize,
            ArrowEndType = ArrowEndType ?? DefaultArrowEndType
        };

        return lineStyle;
    }

    /// <summary>
    /// Stores each argument as given; any null means "unset" and is resolved later by Inherited or
    /// ToLineStyle.
    /// </summary>
    public LineImport(
        bool? visible,
        FillImport fillImport,
        float? weight,
        CompoundType? compoundType,
        DashType? dashType,
        CapType? capType,
        JoinType? joinType,
        ArrowSize? arrowBeginSize,
        ArrowType? arrowBeginType,
        ArrowSize? arrowEndSize,
        ArrowType? arrowEndType)
    {
        Visible = visible;
        FillImport = fillImport;
        Weight = weight;
        CompoundType = compoundType;
        DashType = dashType;
        CapType = capType;
        JoinType = joinType;
        ArrowBeginSize = arrowBeginSize;
        ArrowBeginType = arrowBeginType;
        ArrowEndSize = arrowEndSize;
        ArrowEndType = arrowEndType;
    }

    /// <summary>
    /// Each attribute or child that is missing from the element leaves its property null, so a
    /// shape's outline can inherit from its layout or theme through Inherited.
    /// </summary>
    public LineImport(DocumentFormat.OpenXml.Drawing.LinePropertiesType lineProperties)
    {
        if (lineProperties == null)
        {
            throw new ArgumentNullException(nameof(lineProperties));
        }

        Visible = VisibleFromFill(lineProperties);
        FillImport = FillImport.FromAnyChild(null, null, lineProperties, true);
        var compoundLineValues = lineProperties.CompoundLineType.Nullable();
        CompoundType = CompoundTypeFromCompoundLine(compoundLineValues);
        // Only a preset dash child is read; without one, DashType stays null.
        var presetDash = lineProperties.GetFirstChild<DocumentFormat.OpenXml.Drawing.PresetDash>();
        var presetLineDashValues = presetDash?.Val.Nullable();
        DashType = DashTypeFromPresetLineDash(presetLineDashValues);
        var lineCapValues = lineProperties.CapType.Nullable();
        CapType = CapTypeFromLineCap(lineCapValues);
        JoinType = JoinTypeFromLineProperties(lineProperties);
        Weight = lineProperties.Width.PointsFromEmus();
        // The head end supplies the begin arrow and the tail end supplies the end arrow. A missing
        // element makes all its values null through ?., so both size and type stay unset.
        var headEnd = lineProperties.GetFirstChild<DocumentFormat.OpenXml.Drawing.HeadEnd>();
        var arrowBeginLengthValues = headEnd?.Length.Nullable();
        var arrowBeginWidthValues = headEnd?.Width.Nullable();
        ArrowBeginSize = ArrowSizeFromLineEndLengthAndWidth(arrowBeginLengthValues, arrowBeginWidthValues);
        var arrowBeginLineEndValues = headEnd?.Type.Nullable();
        ArrowBeginType = ArrowTypeFromLineEnd(arrowBeginLineEndValues);
        var tailEnd = lineProperties.GetFirstChild<DocumentFormat.OpenXml.Drawing.TailEnd>();
        var arrowEndLengthValues = tailEnd?.Length.Nullable();
        var arrowEndWidthValues = tailEnd?.Width.Nullable();
        ArrowEndSize = ArrowSizeFromLineEndLengthAndWidth(arrowEndLengthValues, arrowEndWidthValues);
        var arrowEndLineEndValues = tailEnd?.Type.Nullable();
        ArrowEndType = ArrowTypeFromLineEnd(arrowEndLineEndValues);
    }

    /// <summary>
    /// The first fill-type child in document order decides. Non-fill children, such as join or dash
    /// elements, are skipped.
    /// </summary>
    private static bool? VisibleFromFill(DocumentFormat.OpenXml.Drawing.LinePropertiesType lineProperties)
    {
        // lineProperties contains either a line fill ...
        foreach (var element in lineProperties.Elements())
        {
            if (element is DocumentFormat.OpenXml.Drawing.NoFill)
            {
                return false;
            }

            if (element is DocumentFormat.OpenXml.Drawing.SolidFill or
                DocumentFormat.OpenXml.Drawing.GradientFill or
                DocumentFormat.OpenXml.Drawing.PatternFill)
            {
                return true;
            }
        }

        // ... or is not defined for inheritance.
        return null;
    }

    /// <summary>
    /// Unlisted presets, such as Solid, map to Solid. The system dash-dot variants all map to
    /// RoundDot; for example, SystemDashDot gives RoundDot, not DashDot.
    /// </summary>
    private static DashType? DashTypeFromPresetLineDash(DocumentFormat.OpenXml.Drawing.PresetLineDashValues? presetLineDashValue)
    {
        return presetLineDashValue switch
        {
            null => null,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.Dot => Zaldaren.Enums.DashType.RoundDot,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.Dash => Zaldaren.Enums.DashType.Dash,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.LargeDash => Zaldaren.Enums.DashType.LongDash,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.DashDot => Zaldaren.Enums.DashType.DashDot,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.LargeDashDot => Zaldaren.Enums.DashType.LongDashDot,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.LargeDashDotDot => Zaldaren.Enums.DashType.LongDashDotDot,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.SystemDash => Zaldaren.Enums.DashType.Dash,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.SystemDot => Zaldaren.Enums.DashType.RoundDot,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.SystemDashDot => Zaldaren.Enums.DashType.RoundDot,
            DocumentFormat.OpenXml.Drawing.PresetLineDashValues.SystemDashDotDot => Zaldaren.Enums.DashType.RoundDot,
            _ => Zaldaren.Enums.DashType.Solid
        };
    }

    /// <summary>
    /// Any value outside the three listed maps to Flat, and null stays null so it can be inherited.
    /// </summary>
    private static CapType? CapTypeFromLineCap(DocumentFormat.OpenXml.Drawing.LineCapValues? lineCapValue)
    {
        return lineCapValue switch
        {
            null => null,
            DocumentFormat.OpenXml.Drawing.LineCapValues.Flat => Zaldaren.Enums.CapType.Flat,
            DocumentFormat.OpenXml.Drawing.LineCapValues.Round => Zaldaren.Enums.CapType.Round,
            DocumentFormat.OpenXml.Drawing.LineCapValues.Square => Zaldaren.Enums.CapType.Square,
            _ => Zaldaren.Enums.CapType.Flat
        };
    }

    /// <summary>
    /// Checked in the order bevel, round, miter, so if several join children are present, bevel
    /// wins. With none of them present the result is null, leaving the join to a parent or to
    /// DefaultJoinType.
    /// </summary>
    private static JoinType? JoinTypeFromLineProperties(DocumentFormat.OpenXml.Drawing.LinePropertiesType lineProperties)
    {
        if (lineProperties == null)
        {
            return null;
        }

        if (lineProperties.Elements<DocumentFormat.OpenXml.Drawing.LineJoinBevel>().Any())
        {
            return Zaldaren.Enums.JoinType.Bevel;
        }

        if (lineProperties.Elements<DocumentFormat.OpenXml.Drawing.Round>().Any())
        {
            return Zaldaren.Enums.JoinType.Round;
        }

        if (lineProperties.Elements<DocumentFormat.OpenXml.Drawing.Miter>().Any())
        {
            return Zaldaren.Enums.JoinType.Miter;
        }

        return null;
    }

    /// <summary>
    /// Any unlisted value, such as a single line, maps to Simple.
    /// </summary>
    private static CompoundType? CompoundTypeFromCompoundLine(DocumentFormat.OpenXml.Drawing.CompoundLineValues? compoundLineValue)
    {
        return compoundLineValue switch
        {
            null => null,
            DocumentFormat.OpenXml.Drawing.CompoundLineValues.Double => Zaldaren.Enums.CompoundType.Double,
            DocumentFormat.OpenXml.Drawing.CompoundLineValues.ThickThin => Zaldaren.Enums.CompoundType.ThickThin,
            DocumentFormat.OpenXml.Drawing.CompoundLineValues.ThinThick => Zaldaren.Enums.CompoundType.ThinThick,
            DocumentFormat.OpenXml.Drawing.CompoundLineValues.Triple => Zaldaren.Enums.CompoundType.Triple,
            _ => Zaldaren.Enums.CompoundType.Simple
        };
    }

    /// <summary>
    /// Builds a 3×3 grid in which length picks the row (Small 1–3, Medium 4–6, Large 7–9) and width
    /// picks the step within it (Small, Medium, Large).
    /// </summary>
    private static ArrowSize? ArrowSizeFromLineEndLengthAndWidth(
        DocumentFormat.OpenXml.Drawing.LineEndLengthValues? length,
        DocumentFormat.OpenXml.Drawing.LineEndWidthValues? width)
    {
        // Null is returned only when both are unset. If just one is given, the other is treated as
        // Medium; for example, length Large with no width gives Size8.
        if (length == null && width == null)
        {
            return null;
        }

        if (length == null)
        {
            length = DocumentFormat.OpenXml.Drawing.LineEndLengthValues.Medium;
        }

        if (width == null)
        {
            width = DocumentFormat.OpenXml.Drawing.LineEndWidthValues.Medium;
        }

        if (length is DocumentFormat.OpenXml.Drawing.LineEndLengthValues.Medium)
        {
            return width switch
            {
                DocumentFormat.OpenXml.Drawing.LineEndWidthValues.Small => ArrowSize.Size4,
                DocumentFormat.OpenXml.Drawing.LineEndWidthValues.Large => ArrowSize.Size6,
                _ => ArrowSize.Size5
            };
        }

        if (length is DocumentFormat.OpenXml.Drawing.LineEndLengthValues.Large)
        {
            return width switch
            {
                DocumentFormat.OpenXml.Drawing.LineEndWidthValues.Small => ArrowSize.Size7,
                DocumentFormat.OpenXml.Drawing.LineEndWidthValues.Large => ArrowSize.Size9,
                _ => ArrowSize.Size8
            };
        }

        if (length is DocumentFormat.OpenXml.Drawing.LineEndLengthValues.Small)
        {
            return width switch
            {
                DocumentFormat.OpenXml.Drawing.LineEndWidthValues.Small => ArrowSize.Size1,
                DocumentFormat.OpenXml.Drawing.LineEndWidthValues.Large => ArrowSize.Size3,
                _ => ArrowSize.Size2
            };
        }

        // Reached only when length is none of the three listed values.
        return ArrowSize.Default;
    }

    /// <summary>
    /// An explicit None in the file and an unlisted value both map to ArrowType.None, no
    /// arrowhead in ArrowheadCount; only a null end lets Inherited take the parent's arrow.
    /// </summary>
    public static ArrowType? ArrowTypeFromLineEnd(
        DocumentFormat.OpenXml.Drawing.LineEndValues? lineEnd)
    {
        // The names do not line up one to one: Triangle becomes Arrow, while the file's Arrow
        // becomes OpenArrow.
        return lineEnd switch
        {
            null => null,
            DocumentFormat.OpenXml.Drawing.LineEndValues.Triangle => ArrowType.Arrow,
            DocumentFormat.OpenXml.Drawing.LineEndValues.Stealth => ArrowType.StealthArrow,
            DocumentFormat.OpenXml.Drawing.LineEndValues.Arrow => ArrowType.OpenArrow,
            DocumentFormat.OpenXml.Drawing.LineEndValues.Diamond => ArrowType.DiamondArrow,
            DocumentFormat.OpenXml.Drawing.LineEndValues.Oval => ArrowType.OvalArrow,
            DocumentFormat.OpenXml.Drawing.LineEndValues.None => ArrowType.None,
            _ => ArrowType.None
        };
    }

    /// <summary>
    /// Copies every property from lineImport except the fill, which is replaced; lineImport must
    /// not be null.
    /// </summary>
    public LineImport(LineImport lineImport, FillImport fillImport)
    {
        Visible = lineImport.Visible;
        FillImport = fillImport;
        Weight = lineImport.Weight;
        CompoundType = lineImport.CompoundType;
        DashType = lineImport.DashType;
        CapType = lineImport.CapType;
        JoinType = lineImport.JoinType;
        ArrowBeginSize = lineImport.ArrowBeginSize;
        ArrowBeginType = lineImport.ArrowBeginType;
        ArrowEndSize = lineImport.ArrowEndSize;
        ArrowEndType = lineImport.ArrowEndType;
    }

    /// <summary>
    /// One black solid fill instance is shared by every PowerPointDefault result.
    /// </summary>
    private static readonly Colors.ColorImport DefaultColorImport = new(Color.Black, null);
    private static readonly FillImport DefaultFillImport = new Fills.SolidFillImport(DefaultColorImport);

    /// <summary>
    /// Returns this instance unchanged when there is no fill or the fill has no placeholder.
    /// </summary>
    public LineImport ReplaceColorPlaceholder(Colors.ColorImport replaceColorImport)
    {
        if (FillImport == null || !FillImport.HasColorPlaceholder)
        {
            return this;
        }

        // The null check comes after the placeholder check, so a null replacement is accepted and
        // ignored when nothing needs replacing, and throws only when a placeholder is present.
        if (replaceColorImport == null)
        {
            throw new ArgumentNullException(nameof(replaceColorImport));
        }

        var replacedFillImport = FillImport.ReplaceColorPlaceholder(replaceColorImport);

        // The new instance keeps every other property and differs only in its fill.
        var replacedStyle = new LineImport(this, replacedFillImport);

        return replacedStyle;
    }
}
