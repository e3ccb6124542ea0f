/*
 * A color element, tag clr. It holds an sRGB or scheme base color plus adjustment children such as
 * tint, shade, alpha, and hue, saturation, luminance and channel transforms. Converting from
 * System.Drawing.Color gives an opaque sRGB child, plus an alpha child when the color is not fully
 * opaque. Converting back reads only the sRGB color. ReadXElement lifts adjustments nested under
 * srgbClr or schemeClr up onto this element before the base reader runs, and an sRGB child with an
 * empty color is not written.
 */
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SchemaManagement;
using System;
using System.Linq;
using Zaldaren.DataModel.Properties;

namespace Zaldaren.DataModel.Drawing;

[ChildElementInfo(typeof(SrgbColorModel))]
[ChildElementInfo(typeof(SchemeColorModel))]
[ChildElementInfo(typeof(TintModel))]
[ChildElementInfo(typeof(ShadeModel))]
[ChildElementInfo(typeof(ComplementModel))]
[ChildElementInfo(typeof(InverseModel))]
[ChildElementInfo(typeof(GrayModel))]
[ChildElementInfo(typeof(AlphaModel))]
[ChildElementInfo(typeof(AlphaOffsetModel))]
[ChildElementInfo(typeof(AlphaModulationModel))]
[ChildElementInfo(typeof(HueModel))]
[ChildElementInfo(typeof(HueOffsetModel))]
[ChildElementInfo(typeof(HueModulationModel))]
[ChildElementInfo(typeof(SaturationModel))]
[ChildElementInfo(typeof(SaturationOffsetModel))]
[ChildElementInfo(typeof(SaturationModulationModel))]
[ChildElementInfo(typeof(LuminanceModel))]
[ChildElementInfo(typeof(LuminanceEffectModel))]
[ChildElementInfo(typeof(LuminanceOffsetModel))]
[ChildElementInfo(typeof(LuminanceModulationModel))]
[ChildElementInfo(typeof(RedModel))]
[ChildElementInfo(typeof(RedOffsetModel))]
[ChildElementInfo(typeof(RedModulationModel))]
[ChildElementInfo(typeof(GreenModel))]
[ChildElementInfo(typeof(GreenOffsetModel))]
[ChildElementInfo(typeof(GreenModulationModel))]
[ChildElementInfo(typeof(GraduationModel))]
[ChildElementInfo(typeof(BlueModel))]
[ChildElementInfo(typeof(BlueOffsetModel))]
[ChildElementInfo(typeof(BlueModulationModel))]
[ChildElementInfo(typeof(GammaModel))]
[ChildElementInfo(typeof(InverseGammaModel))]
[Schema("clr")]
public class ThemeColorModel : ModelListElement
{
    public static class Defaults
    {
        public const ThemeColorType ThemeColorType = Enums.ThemeColorType.None;
        public static readonly Color Color = Color.Empty;
    }

    [NotRequired]
    public SrgbColorModel SrgbColor
    {
        get => FindElement<SrgbColorModel>();
        set => SetElement(value);
    }

    [NotRequired]
    public SchemeColorModel SchemeColor
    {
        get => FindElement<SchemeColorModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// With an sRGB child, emptiness follows that color; without one, the element is empty only
    /// when there is no scheme color either.
    /// </summary>
    public bool IsEmpty => SrgbColor != null ? SrgbColor.Color.Value.IsEmpty : SchemeColor == null;

    protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext? context = null)
    {
        // XName.Get with a bare local name matches only elements that have no namespace.
        var srgbColorElement = element.Element(XName.Get("srgbClr"));

        if (srgbColorElement is { HasElements: true })
        {
            // ToList snapshots the children first, because detaching them while walking Elements()
            // would change the sequence being enumerated.
            foreach (var childElement in srgbColorElement.Elements().ToList())
            {
                // Each adjustment is detached and re-added directly under element, so
                // <clr><srgbClr><alpha/></srgbClr></clr> becomes <clr><srgbClr/><alpha/></clr> and
                // the base reader sees the adjustments as siblings.
                childElement.Remove();
                element.Add(childElement);
            }
        }

        var schemeColorElement = element.Element(XName.Get("schemeClr"));

        if (schemeColorElement is { HasElements: true })
        {
            foreach (var childElement in schemeColorElement.Elements().ToList())
            {
                childElement.Remove();
                element.Add(childElement);
            }
        }

        // The base reader runs last so it sees the flattened tree; note that the caller's XElement
        // has been changed in place.
        base.ReadXElement(element, context);
    }

    protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
    {
        // An sRGB child holding an empty color is left out rather than written.
        if (childElement is SrgbColorModel colorModel) return !colorModel.Color.Value.IsEmpty;
        return base.CanAddChildContent(childElement, writer);
    }

    public static implicit operator ThemeColorModel(Color value)
    {
        return ToThemeColorModel(value);
    }

    public static implicit operator Color(ThemeColorModel value)
    {
        // A null model throws InvalidOperationException instead of yielding a default color.
        if (value == null)
            throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
        return ToColor(value);
    }

    public static Color ToColor(ThemeColorModel value)
    {
        if (value == null)
            throw new InvalidOperationException(ExceptionMessages.ImplicitConversionExceptionOnNull);
        // Only the sRGB color is read back; adjustment children such as alpha are not applied.
        return value.SrgbColor?.Color;
    }

    public static ThemeColorModel ToThemeColorModel(Color value)
    {
        int SystemColorAlphaToThemeColorAlpha(Color color)
        {
            // Maps the 0 to 255 byte alpha onto a 0 to 100000 scale; for example, A = 128 gives
            // 100000 × 128 / 255 ≈ 50196.08, which truncates to 50196.
            return (int)(100000f * (color.A / 255f));
        }

        // FromArgb(255, value) keeps the RGB channels but forces full opacity, so any transparency
        // is carried only by the AlphaModel child.
        var themeColorModel = new ThemeColorModel
        {
            SrgbColor = new SrgbColorModel
            {
                Color = Color.FromArgb(255, value)
            }
        };

        // Fully opaque colors get no alpha child.
        if (value.A != 255)
            themeColorModel.AppendChild(new AlphaModel
            {
                Value = SystemColorAlphaToThemeColorAlpha(value)
            });

        return themeColorModel;
    }
        
    public override void CopyFrom(ModelElement element)
    {
        // Children are cleared before the base copy, so none of this element's earlier adjustment
        // children remain next to the copied ones.
        RemoveAllChildren();
        base.CopyFrom(element);
    }
        
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<ThemeColorModel>(deep);
    }
}
