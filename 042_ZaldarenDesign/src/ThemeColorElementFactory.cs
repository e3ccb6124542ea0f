/*
 * Turns DrawingML color transform elements into IThemeColorElement objects from four kinds of
 * input: an XElement, an XmlReader on a node, a bare local name, or a parsed Open XML Drawing
 * object. The three name-based overloads switch on the same thirty local names and differ only in
 * what they pass to each constructor. The Open XML overload switches on the runtime type instead
 * and copies the attribute value through SetValue. Unrecognised input gives null, and the generic
 * overload narrows the name-based result to a requested type.
 */
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Design.Drawing;
using DocumentFormat.OpenXml;

namespace Zaldaren.Design;

public sealed class ThemeColorElementFactory : IThemeColorElementFactory
{
    /// <summary>
    /// Matches on LocalName only, so the element's namespace is ignored. The XElement is passed to
    /// the constructors of value-carrying elements, while comp, gamma, gray, inv and invGamma are
    /// built empty.
    /// </summary>
    public IThemeColorElement CreateElement(XElement element)

    {
        // The cast on the first arm gives the switch expression IThemeColorElement as its common
        // type. Without it, the arms, all different classes plus null, have no shared type for var
        // to infer.
        var colorElement = element.Name.LocalName switch
        {
            "alpha" => new Alpha(element) as IThemeColorElement,
            "alphaMod" => new AlphaModulation(element),
            "alphaOff" => new AlphaOffset(element),
            "blue" => new Blue(element),
            "blueMod" => new BlueModulation(element),
            "blueOff" => new BlueOffset(element),
            "comp" => new Complement(),
            "gamma" => new Gamma(),
            "grad" => new Graduation(element),
            "gray" => new Gray(),
            "green" => new Green(element),
            "greenMod" => new GreenModulation(element),
            "greenOff" => new GreenOffset(element),
            "hue" => new Hue(element),
            "hueMod" => new HueModulation(element),
            "hueOff" => new HueOffset(element),
            "inv" => new Inverse(),
            "invGamma" => new InverseGamma(),
            "lum" => new Luminance(element),
            "lumEff" => new LuminanceEffect(element),
            "lumMod" => new LuminanceModulation(element),
            "lumOff" => new LuminanceOffset(element),
            "red" => new Red(element),
            "redMod" => new RedModulation(element),
            "redOff" => new RedOffset(element),
            "sat" => new Saturation(element),
            "satMod" => new SaturationModulation(element),
            "satOff" => new SaturationOffset(element),
            "shade" => new Shade(element),
            "tint" => new Tint(element),
            _ => null
        };
        // Any name outside the thirty listed reaches the discard arm, so callers get null rather
        // than an exception.
        return colorElement;
    }

    /// <summary>
    /// Reads LocalName of the reader's current node, so the caller must have moved the reader onto
    /// the element before calling. Unlike the XElement overload, every arm, including the five
    /// valueless ones, receives the reader.
    /// </summary>
    public IThemeColorElement? CreateElement(XmlReader reader)
    {
        var colorElement = reader.LocalName switch
        {
            "alpha" => new Alpha(reader) as IThemeColorElement,
            "alphaMod" => new AlphaModulation(reader),
            "alphaOff" => new AlphaOffset(reader),
            "blue" => new Blue(reader),
            "blueMod" => new BlueModulation(reader),
            "blueOff" => new BlueOffset(reader),
            "comp" => new Complement(reader),
            "gamma" => new Gamma(reader),
            "grad" => new Graduation(reader),
            "gray" => new Gray(reader),
            "green" => new Green(reader),
            "greenMod" => new GreenModulation(reader),
            "greenOff" => new GreenOffset(reader),
            "hue" => new Hue(reader),
            "hueMod" => new HueModulation(reader),
            "hueOff" => new HueOffset(reader),
            "inv" => new Inverse(reader),
            "invGamma" => new InverseGamma(reader),
            "lum" => new Luminance(reader),
            "lumEff" => new LuminanceEffect(reader),
            "lumMod" => new LuminanceModulation(reader),
            "lumOff" => new LuminanceOffset(reader),
            "red" => new Red(reader),
            "redMod" => new RedModulation(reader),
            "redOff" => new RedOffset(reader),
            "sat" => new Saturation(reader),
            "satMod" => new SaturationModulation(reader),
            "satOff" => new SaturationOffset(reader),
            "shade" => new Shade(reader),
            "tint" => new Tint(reader),
            _ => null
        };
        return colorElement;
    }

    /// <summary>
    /// Builds instances with parameterless constructors only, so nothing is read from any source.
    /// The string switch compares case-sensitively, so "Tint" gives null while "tint" gives a Tint.
    /// </summary>
    public IThemeColorElement? CreateElement(string localName)
    {
        var colorElement = localName switch
        {
            "alpha" => new Alpha() as IThemeColorElement,
            "alphaMod" => new AlphaModulation(),
            "alphaOff" => new AlphaOffset(),
            "blue" => new Blue(),
            "blueMod" => new BlueModulation(),
            "blueOff" => new BlueOffset(),
            "comp" => new Complement(),
            "gamma" => new Gamma(),
            "grad" => new Graduation(),
            "gray" => new Gray(),
            "green" => new Green(),
            "greenMod" => new GreenModulation(),
            "greenOff" => new GreenOffset(),
            "hue" => new Hue(),
            "hueMod" => new HueModulation(),
            "hueOff" => new HueOffset(),
            "inv" => new Inverse(),
            "invGamma" => new InverseGamma(),
            "lum" => new Luminance(),
            "lumEff" => new LuminanceEffect(),
            "lumMod" => new LuminanceModulation(),
            "lumOff" => new LuminanceOffset(),
            "red" => new Red(),
            "redMod" => new RedModulation(),
            "redOff" => new RedOffset(),
            "sat" => new Saturation(),
            "satMod" => new SaturationModulation(),
            "satOff" => new SaturationOffset(),
            "shade" => new Shade(),
            "tint" => new Tint(),
            _ => null
        };
        return colorElement;
    }

    /// <summary>
    /// Dispatches on the runtime Open XML type rather than a name, so each case reads the typed
    /// attribute property directly. There is no Graduation case here, so Graduation instances come
    /// only from the name-based overloads.
    /// </summary>
    public IThemeColorElement? CreateElement(OpenXmlElement                  element)
    {
        // A null argument throws instead of returning null, so a null result from this overload
        // always means an element of an unlisted type.
        if (element is null)
        {
            throw new System.ArgumentNullException(nameof(element));
        }
        switch (element)
        {
            case DocumentFormat.OpenXml.Drawing.Alpha alpha:
            {
                return SetValue(new Alpha(), alpha.Val);
            }
            case DocumentFormat.OpenXml.Drawing.AlphaModulation alphaModulation:
            {
                return SetValue(new AlphaModulation(), alphaModulation.Val);
            }
            case DocumentFormat.OpenXml.Drawing.AlphaOffset alphaOffset:
            {
                return SetValue(new AlphaOffset(), alphaOffset.Val);
            }
            case DocumentFormat.OpenXml.Drawing.Blue blue:
            {
                return SetValue(new Blue(), blue.Val);
            }
            case DocumentFormat.OpenXml.Drawing.BlueModulation blueModulation:
            {
                return SetValue(new BlueModulation(), blueModulation.Val);
            }
            case DocumentFormat.OpenXml.Drawing.BlueOffset blueOffset:
            {
                return SetValue(new BlueOffset(), blueOffset.Val);
            }
            // Complement, gamma, gray, inverse and inverse gamma carry no value, so the matched
            // variable goes unused and a default instance is returned.
            case DocumentFormat.OpenXml.Drawing.Complement complement:
            {
                return new Complement();
            }
            case DocumentFormat.OpenXml.Drawing.Gamma gamma:
            {
                return new Gamma();
            }
            case DocumentFormat.OpenXml.Drawing.Gray gray:
            {
                return new Gray();
            }
            case DocumentFormat.OpenXml.Drawing.Green green:
            {
                return SetValue(new Green(), green.Val);
            }
            case DocumentFormat.OpenXml.Drawing.GreenModulation greenModulation:
            {
                return SetValue(new GreenModulation(), greenModulation.Val);
            }
            case DocumentFormat.OpenXml.Drawing.GreenOffset greenOffset:
            {
                return SetValue(new GreenOffset(), greenOffset.Val);
            }
            case DocumentFormat.OpenXml.Drawing.Hue hue:
            {
                return SetValue(new Hue(), hue.Val);
            }
            case DocumentFormat.OpenXml.Drawing.HueModulation hueModulation:
            {
                return SetValue(new HueModulation(), hueModulation.Val);
            }
            case DocumentFormat.OpenXml.Drawing.HueOffset hueOffset:
            {
                // An absent or empty Val leaves the HueOffset at its default instead of
                // normalising a missing number.
                if (hueOffset.Val is null || !hueOffset.Val.HasValue)
                {
                    return new HueOffset();
                }
                // C# % keeps the dividend's sign, so one modulo can leave a negative value; adding
                // 21600000 and taking % again puts the result in 0 to 21599999. For Val -5400000:
                // -5400000 % 21600000 = -5400000, plus 21600000 = 16200000, % 21600000 = 16200000.
                // For 25000000: 3400000, then 25000000, then 3400000. The sum stays within int
                // range because the first remainder is smaller than 21600000 in magnitude.
                var hueOffsetValue = ((hueOffset.Val % 21600000) + 21600000) % 21600000;
                return SetValue(new HueOffset(), hueOffsetValue);
            }
            case DocumentFormat.OpenXml.Drawing.Inverse inverse:
            {
                return new Inverse();
            }
            case DocumentFormat.OpenXml.Drawing.InverseGamma inverseGamma:
            {
                return new InverseGamma();
            }
            case DocumentFormat.OpenXml.Drawing.Luminance luminance:
            {
                return SetValue(new Luminance(), luminance.Val);
            }
            case DocumentFormat.OpenXml.Drawing.LuminanceEffect luminanceEffect:
            {
                // LuminanceEffect is filled from Brightness rather than Val, and no other
                // attribute of the Open XML element is copied.
                return SetValue(new LuminanceEffect(), luminanceEffect.Brightness);
            }
            case DocumentFormat.OpenXml.Drawing.LuminanceModulation luminanceModulation:
            {
                return SetValue(new LuminanceModulation(), luminanceModulation.Val);
            }
            case DocumentFormat.OpenXml.Drawing.LuminanceOffset luminanceOffset:
            {
                return SetValue(new LuminanceOffset(), luminanceOffset.Val);
            }
            case DocumentFormat.OpenXml.Drawing.Red red:
            {
                return SetValue(new Red(), red.Val);
            }
            case DocumentFormat.OpenXml.Drawing.RedModulation redModulation:
            {
                return SetValue(new RedModulation(), redModulation.Val);
            }
            case DocumentFormat.OpenXml.Drawing.RedOffset redOffset:
            {
                return SetValue(new RedOffset(), redOffset.Val);
            }
            case DocumentFormat.OpenXml.Drawing.Saturation saturation:
            {
                return SetValue(new Saturation(), saturation.Val);
            }
            case DocumentFormat.OpenXml.Drawing.SaturationModulation saturationModulation:
            {
                return SetValue(new SaturationModulation(), saturationModulation.Val);
            }
            case DocumentFormat.OpenXml.Drawing.SaturationOffset saturationOffset:
            {
                return SetValue(new SaturationOffset(), saturationOffset.Val);
            }
            case DocumentFormat.OpenXml.Drawing.Shade shade:
            {
                return SetValue(new Shade(), shade.Val);
            }
            case DocumentFormat.OpenXml.Drawing.Tint tint:
            {
                return SetValue(new Tint(), tint.Val);
            }
            default:
            {
                // Any other Open XML type, whether a color transform or not, returns null.
                return null;
            }
        }

    }
    
    /// <summary>
    /// Returns null both for an unknown name and for a known name of another type. For example,
    /// CreateElement&lt;Tint&gt;("shade") builds a Shade, which the as cast then turns into null.
    /// </summary>
    public T? CreateElement<T>(string localName) where T : class, IThemeColorElement
    {
        return CreateElement(localName) as T;
    }

    /// <summary>
    /// Copies an Open XML integer attribute into a Drawing.ValueType and returns the same instance,
    /// so the switch arms can return it directly. A null or valueless source leaves the destination
    /// untouched.
    /// </summary>
    internal static TDestination SetValue<TDestination>(TDestination destination, Int32Value source) where TDestination : Drawing.ValueType
    {
        // Any exception from reading the source or assigning Value is swallowed, so the caller
        // still gets the destination, holding whatever Value it had before.
        try
        {
            if (source != null && source.HasValue)
            {
                destination.Value = source.Value;
            }
        }
        catch
        {
        }
        return destination;
    }

}
