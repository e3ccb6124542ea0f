/*
 * Defines the abstract imported fill and the factories that build one from OpenXML.
 * `FromFillPropertiesElement` maps a single fill element to its import class. `FromAnyChild` scans
 * a parent's children and returns the first fill it recognises. `FromThemeableFillStyle` prefers
 * inline fill properties and falls back to a theme fill reference. `Blended` lays a top fill over
 * a bottom colour, and subclasses decide how through `BlendAsTop`.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.Themes;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using ElbeLia.Import.PowerPoint.Colors;
using Blip = DocumentFormat.OpenXml.Drawing.Blip;
using BlipFill = DocumentFormat.OpenXml.Drawing.BlipFill;
using GradientFill = DocumentFormat.OpenXml.Drawing.GradientFill;
using GroupFill = DocumentFormat.OpenXml.Drawing.GroupFill;
using PatternFill = DocumentFormat.OpenXml.Drawing.PatternFill;
using SolidFill = DocumentFormat.OpenXml.Drawing.SolidFill;

namespace ElbeLia.Import.PowerPoint.Fills;

internal abstract class FillImport
{
    public abstract FillType FillType { get; }
    public abstract bool HasColorPlaceholder { get; }

    /// <summary>
    /// Implementations hand back a fill with placeholder colours swapped out; `GroupFillImport`
    /// returns itself unchanged.
    /// </summary>
    public abstract FillImport ReplaceColorPlaceholder(ColorImport replaceColorImport);
    public abstract FillImport BlendAsTop(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport);

    /// <summary>
    /// Returns null for unrecognised elements, and for blip fills when `ignoreBlip` is set or no
    /// media store is given. `FromAnyChild` therefore keeps scanning past such a child rather than
    /// stopping.
    /// </summary>
    public static FillImport FromFillPropertiesElement(
        MediaStore mediaStore,
        OpenXmlPart parentPart,
        OpenXmlElement element,
        bool ignoreBlip = false)
    {
        switch (element)
        {
            case BlipFill blipFill:
                {
                    if (ignoreBlip)
                    {
                        return null;
                    }
                    if (mediaStore is null)
                    {
                        PowerPointImportLog.AssertFail("Cannot create PictureFillImport without MediaStore");
                        return null;
                    }
                    // The Drawing blip fill is wrapped so that the picture import can read it the
                    // same way as a Presentation blip fill.
                    return PictureFillImport.CreateWithPicture(new BlipFilllike(blipFill), parentPart, mediaStore);
                }
            case GradientFill gradientFill:
                {
                    return GradientFillImport.FromGradientFill(gradientFill);
                }
            case GroupFill _:
                {
                    return new GroupFillImport();
                }
            case NoFill _:
                {
                    return new NoFillImport();
                }
            case PatternFill patternFill:
                {
                    return new PatternFillImport(patternFill);
                }
            case SolidFill solidFill:
                {
                    return SolidFillImport.FromSolidFill(solidFill);
                }
            default:
                {
                    return null;
                }
        }
    }

    public static FillImport FromAnyChild(
        MediaStore mediaStore,
        OpenXmlPart parentPart,
        OpenXmlElement parentElement,
        bool ignoreBlip = false)
    {
        // Recommend just using ShapeProperties or BackgroundProperties
        if (parentElement is null) return null;
        // Children are visited in document order, so when a parent holds several fill elements,
        // the first recognised one wins.
        foreach (var childElement in parentElement.Elements())
        {
            var fillImport = FillImport.FromFillPropertiesElement(mediaStore, parentPart, childElement, ignoreBlip);
            if (fillImport is not null)
            {
                return fillImport;
            }
        }
        return null;
    }

    public static FillImport FromThemeableFillStyle(
        MediaStore mediaStore,
        ThemelikeImport themelikeImport,
        OpenXmlPart parentPart,
        OpenXmlElement themeableFillStyle)
    {
        if (themeableFillStyle is null) return null;
        var fillPropertiesElement = themeableFillStyle.GetFirstChild<FillProperties>();
        if (fillPropertiesElement is not null)
        {
            // Inline fill properties take precedence over any fill reference. Blips are never
            // ignored on this path.
            return FillImport.FromAnyChild(mediaStore, parentPart, fillPropertiesElement);
        }

        var themeableFillReference = ThemelikeFillReference.FromFillReference(themeableFillStyle.GetFirstChild<FillReference>());
        // Theme can exist but lack a Fill element
        return themelikeImport.FillImportByReference(themeableFillReference);
    }

    /// <summary>
    /// The checks run in order. With no bottom colour, the top fill is returned as is, even if
    /// null. With a missing top fill or a `NoFillImport`, a solid fill of the bottom colour is
    /// returned. Otherwise the top fill's own `BlendAsTop` decides the result.
    /// </summary>
    public static FillImport Blended(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport, FillImport topFillImport)
    {
        if (bottomColorImport is null) return topFillImport;
        if (topFillImport is null || topFillImport is NoFillImport) return new SolidFillImport(bottomColorImport);
        return topFillImport.BlendAsTop(colorMapImport, slideBase, bottomColorImport);
    }
}
