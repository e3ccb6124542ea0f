/*
 * Reads a shape's DrawingML effect list into four immutable effect settings: soft edge,
 * reflection, glow and shadow. FromShapelike prefers the shape's own effect list and otherwise
 * asks the theme through the shape's effect reference, returning null when neither exists.
 * FromShapelikeAndAncestors repeats that lookup up the parent chain and merges each level through
 * Inherited, so the nearest shape that sets an effect wins. ReplaceColorPlaceholder swaps only the
 * glow color, and only when the glow holds a placeholder.
 */
using System;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Themes;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using A = DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Shapes;

internal class EffectImport
{
    /// <summary>
    /// Sets all four effects to "no effect". A null EffectImport is different: it means nothing was
    /// specified, so Inherited takes the other side instead.
    /// </summary>
    public static EffectImport None()
    {
        return new EffectImport(SoftEdgeType.None, ReflectionType.None, GlowImport.None(), ShadowImport.None());
    }

    /// <summary>
    /// Either side may be null, and then the other is returned as it is. With group inheritance,
    /// any child effect that is None or Default falls back to the parent. Without it, a
    /// child's explicit None wins, and only Default or a null glow or shadow is taken from
    /// the parent.
    /// </summary>
    public static EffectImport Inherited(EffectImport parent, EffectImport child, bool groupInheritance)
    {
        if (parent == null)
        {
            return child;
        }

        if (child == null)
        {
            return parent;
        }

        if (groupInheritance)
        {
            var softEdgeType =
                child.SoftEdgeType is SoftEdgeType.None or SoftEdgeType.Default
                    ? parent.SoftEdgeType
                    : child.SoftEdgeType;
            var reflectionType =
                child.ReflectionType is ReflectionType.None or ReflectionType.Default
                    ? parent.ReflectionType
                    : child.ReflectionType;
            // The pattern is true when the child glow is null or IsNone, so in both cases the
            // parent glow is used.
            var glowImport = child.GlowImport is not { IsNone: false } ? parent.GlowImport : child.GlowImport;
            var shadowImport = child.ShadowImport is not { IsNone: false } ? parent.ShadowImport : child.ShadowImport;
            return new EffectImport(softEdgeType, reflectionType, glowImport, shadowImport);
        }

        return new EffectImport(
            child.SoftEdgeType == SoftEdgeType.Default ? parent.SoftEdgeType : child.SoftEdgeType,
            child.ReflectionType == ReflectionType.Default ? parent.ReflectionType : child.ReflectionType,
            child.GlowImport ?? parent.GlowImport,
            child.ShadowImport ?? parent.ShadowImport);
    }

    public static EffectImport FromShapelike(
        ThemelikeImport themelikeImport,
        Shapelike shapelike)
    {
        // An effect list on the shape wins over the theme reference even when it is empty. An
        // empty list yields None for soft edge, reflection and glow, which blocks the theme's
        // values.
        var fromChild = FromAnyChild(shapelike.ShapeOrGroupShapePropertiesElement);

        if (fromChild != null)
        {
            return fromChild;
        }

        var themelikeEffectReference = ThemelikeEffectReference.FromEffectReference(shapelike.EffectReference);
        // Null here means this shape specifies nothing, which lets Inherited fall back to the
        // parent level.
        return themelikeEffectReference != null
            ? themelikeImport.EffectImportByReference(themelikeEffectReference)
            : null;
    }

    public static EffectImport FromShapelikeAndAncestors(ThemelikeImport themelikeImport, Shapelike shapelike)
    {
        // Starts from the shape itself: on the first pass the accumulator is null, so Inherited
        // returns the shape's own effects. Each ancestor is then passed as the parent. For
        // example, if the shape's glow is None and its group has a glow, the group's glow is kept.
        EffectImport fill = null;
        Shapelike next = shapelike;

        while (next != null)
        {
            fill = Inherited(FromShapelike(themelikeImport, next), fill, true);
            next = next.ParentShapelike;
        }

        return fill;
    }

    public static EffectImport FromAnyChild(OpenXmlElement parentElement)
    {
        if (parentElement == null)
        {
            return null;
        }

        // Only the first EffectList child is read.
        var effectList = parentElement.GetFirstChild<EffectList>();

        if (effectList == null)
        {
            return null;
        }

        return new EffectImport(effectList);
    }

    public SoftEdgeType SoftEdgeType { get; }
    public ReflectionType ReflectionType { get; }
    public GlowImport GlowImport { get; }
    public ShadowImport ShadowImport { get; }

    private EffectImport(
        SoftEdgeType softEdgeType,
        ReflectionType reflectionType,
        GlowImport glowImport,
        ShadowImport shadowImport)
    {
        SoftEdgeType = softEdgeType;
        ReflectionType = reflectionType;
        GlowImport = glowImport;
        ShadowImport = shadowImport;
    }

    /// <summary>
    /// Each effect comes from the first child of its type. A missing soft edge, reflection or glow
    /// becomes None rather than null.
    /// </summary>
    public EffectImport(EffectList effectList)
    {
        if (effectList == null)
        {
            throw new ArgumentNullException(nameof(effectList));
        }

        var softEdge = effectList.GetFirstChild<SoftEdge>();
        SoftEdgeType = SoftEdgeTypeFromPositiveCoordinateRadius(softEdge?.Radius);
        var reflection = effectList.GetFirstChild<Reflection>();
        ReflectionType = ReflectionTypeFromReflection(reflection);
        var glow = effectList.GetFirstChild<Glow>();
        GlowImport = glow == null ? GlowImport.None() : new GlowImport(glow);
        ShadowImport = ShadowImport.FromEffectList(effectList);
    }

    /// <summary>
    /// Only the glow changes; a null glow stays null and the shadow is shared with the source.
    /// </summary>
    public EffectImport(EffectImport effectImport, ColorImport replaceColorImport)
    {
        SoftEdgeType = effectImport.SoftEdgeType;
        ReflectionType = effectImport.ReflectionType;
        GlowImport = effectImport.GlowImport?.ReplaceColorPlaceholder(replaceColorImport);
        ShadowImport = effectImport.ShadowImport;
    }

    /// <summary>
    /// Radius is in logical pixels. Anything under 0.5 counts as no soft edge. For example, a
    /// radius of 7 falls in the 5 to 10 band and gives Soft7Px.
    /// </summary>
    private static SoftEdgeType SoftEdgeTypeFromPositiveCoordinateRadius(Int64Value radius)
    {
        // A missing or unconvertible radius skips the bands and ends at the None return below.
        if (OpenXmlTypes.LogicalPixelsFromPositiveCoordinateX(radius) is { } r)
        {
            if (r < 0.5f)
            {
                return SoftEdgeType.None;
            }
            // Bands on the pixel radius: 1 to 2 gives Soft1Px, 2 to 5 gives Soft3Px, up to 10
            // gives Soft7Px, up to 23 gives Soft13Px, up to 55 gives Soft33Px, and anything larger
            // gives Soft67Px.
            return r switch
            {
                < 2 => SoftEdgeType.Soft1Px,
                < 5 => SoftEdgeType.Soft3Px,
                < 10 => SoftEdgeType.Soft7Px,
                < 23 => SoftEdgeType.Soft13Px,
                < 55 => SoftEdgeType.Soft33Px,
                _ => SoftEdgeType.Soft67Px
            };
        }

        return SoftEdgeType.None;
    }

    private static ReflectionType ReflectionTypeFromReflection(Reflection reflection)
    {
        if (reflection == null)
        {
            return ReflectionType.None;
        }

        // A missing distance is treated as 0 and a missing end position as 0.65. With both
        // missing, the result is the middle size band at the nearest distance, Half.
        var distance = OpenXmlTypes.LogicalPixelsFromPositiveCoordinateX(reflection.Distance) ?? 0;
        var sizeRatio = OpenXmlTypes.FloatFromPowerPointPercentage(reflection.EndPosition) ?? 0.65f;

        // Distance picks the row: under 2.5, under 7.5, or further. The size ratio picks Tight,
        // Half or Full, and a ratio under 0.05 gives None at any distance. For example, distance 4
        // with ratio 0.3 gives Tight5.
        return distance switch
        {
            < 2.5f => sizeRatio switch
            {
                < 0.05f => ReflectionType.None,
                < 0.45f => ReflectionType.Tight,
                < 0.725f => ReflectionType.Half,
                _ => ReflectionType.Full
            },
            < 7.5f => sizeRatio switch
            {
                < 0.05f => ReflectionType.None,
                < 0.45f => ReflectionType.Tight5,
                < 0.725f => ReflectionType.Half5,
                _ => ReflectionType.Full5
            },
            _ => sizeRatio switch
            {
                < 0.05f => ReflectionType.None,
                < 0.45f => ReflectionType.Tight10,
                < 0.725f => ReflectionType.Half10,
                _ => ReflectionType.Full10
            }
        };
    }

    public EffectImport ReplaceColorPlaceholder(ColorImport replaceColorImport)
    {
        if (replaceColorImport == null)
        {
            throw new ArgumentNullException(nameof(replaceColorImport));
        }

        // Returns this instance unchanged when the glow has no placeholder, so callers must not
        // expect a new object.
        return GlowImport?.HasColorPlaceholder == true
            ? new EffectImport(this, replaceColorImport)
            : this;
    }
}
