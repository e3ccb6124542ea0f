/*
 * Builds theme colour element objects from four kinds of input: an XElement, an element model, an
 * XmlReader positioned on an element, or a bare local name. The model overload maps each of thirty
 * model types to its wrapper. The reader and name overloads switch on the same thirty local names,
 * and they either pass the reader on or build an element with default contents. XElement input
 * goes to a second factory from Zaldaren.Design, created on first use. An unknown model throws,
 * while an unknown name returns null.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.DataModel.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Drawing;
using GraduationType = Zaldaren.Design.GraduationType;
using RgbColorModel = Zaldaren.DataModel.Drawing.RgbColorModel;
using SchemeColorModel = Zaldaren.DataModel.Drawing.SchemeColorModel;
using SchemeColorValue = Zaldaren.DataModel.Enums.SchemeColorValue;
using SystemColorModel = Zaldaren.DataModel.Drawing.SystemColorModel;

namespace Zaldaren.Design.DataModel
{
    public sealed class ThemeColorElementFactory : IThemeColorElementFactory
    {
        /// <summary>
        /// Second factory, from Zaldaren.Design, that handles XElement input; it is null until the
        /// first XElement call and is reused after that.
        /// </summary>
        private IThemeColorElementFactory legacyElementFactory;

        /// <summary>
        /// This class adds no mapping of its own for XElement input, so the result, including any
        /// null or exception, comes entirely from the second factory.
        /// </summary>
        public IThemeColorElement CreateElement(XElement element)
        {
            if (legacyElementFactory == null)
                legacyElementFactory = new Zaldaren.Design.ThemeColorElementFactory();
            return legacyElementFactory.CreateElement(element);
        }

        /// <summary>
        /// Maps a model to the wrapper from Zaldaren.Design.DataModel.Drawing built over it,
        /// passing the matched model to the wrapper's constructor. Type patterns never match null,
        /// so a null model falls to the default case and throws NotSupportedException, as does any
        /// model type without a case here.
        /// </summary>
        public IThemeColorElement CreateElement(ThemeColorElementModel elementModel)
        {
            switch (elementModel)
            {
                // Alpha comes in three forms, a plain value, a modulation and an offset, and each
                // form has its own model type and wrapper. The same three-way split repeats for
                // blue, green, hue, luminance, red and saturation.
                case AlphaModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Alpha(el);

                case AlphaModulationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.AlphaModulation(el);

                case AlphaOffsetModel el:
                    return new Zaldaren.Design.DataModel.Drawing.AlphaOffset(el);

                // Blue follows the alpha pattern of value, modulation and offset.
                case BlueModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Blue(el);

                case BlueModulationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.BlueModulation(el);

                case BlueOffsetModel el:
                    return new Zaldaren.Design.DataModel.Drawing.BlueOffset(el);

                // In this switch, complement, gamma, graduation and gray each have a single model
                // with no modulation or offset variants.
                case ComplementModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Complement(el);

                case GammaModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Gamma(el);

                case GraduationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Graduation(el);

                case GrayModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Gray(el);

                // Green follows the same value, modulation and offset pattern.
                case GreenModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Green(el);

                case GreenModulationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.GreenModulation(el);

                case GreenOffsetModel el:
                    return new Zaldaren.Design.DataModel.Drawing.GreenOffset(el);

                // Hue follows the same value, modulation and offset pattern.
                case HueModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Hue(el);

                case HueModulationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.HueModulation(el);

                case HueOffsetModel el:
                    return new Zaldaren.Design.DataModel.Drawing.HueOffset(el);

                // InverseGamma is tested before Inverse, and LuminanceEffect before Luminance.
                // Case order decides which pattern wins, so a model type that derives from another
                // listed type must sit above it; the compiler rejects a case that an earlier one
                // makes unreachable.
                case InverseGammaModel el:
                    return new Zaldaren.Design.DataModel.Drawing.InverseGamma(el);

                case InverseModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Inverse(el);

                case LuminanceEffectModel el:
                    return new Zaldaren.Design.DataModel.Drawing.LuminanceEffect(el);

                case LuminanceModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Luminance(el);

                case LuminanceModulationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.LuminanceModulation(el);

                case LuminanceOffsetModel el:
                    return new Zaldaren.Design.DataModel.Drawing.LuminanceOffset(el);

                // Red follows the same value, modulation and offset pattern.
                case RedModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Red(el);

                case RedModulationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.RedModulation(el);

                case RedOffsetModel el:
                    return new Zaldaren.Design.DataModel.Drawing.RedOffset(el);

                // Saturation follows the same value, modulation and offset pattern.
                case SaturationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Saturation(el);

                case SaturationModulationModel el:
                    return new Zaldaren.Design.DataModel.Drawing.SaturationModulation(el);

                case SaturationOffsetModel el:
                    return new Zaldaren.Design.DataModel.Drawing.SaturationOffset(el);

                // Shade and tint are single-model elements and are the last types tried before the
                // default case.
                case ShadeModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Shade(el);

                case TintModel el:
                    return new Zaldaren.Design.DataModel.Drawing.Tint(el);

                // This is reached for null as well as for unlisted model types, so callers get an
                // exception, not a null result.
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Matches on LocalName, which excludes any namespace prefix, so a prefixed and an
        /// unprefixed tint element both match and the namespace is not checked. The comparison is
        /// ordinal and case-sensitive, so "Tint" is not recognised. The reader goes to the wrapper
        /// constructor, which does the reading; this method itself does not move the reader.
        /// </summary>
        public IThemeColorElement CreateElement(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "alpha": return new Zaldaren.Design.DataModel.Drawing.Alpha(reader);
                case "alphaMod": return new Zaldaren.Design.DataModel.Drawing.AlphaModulation(reader);
                case "alphaOff": return new Zaldaren.Design.DataModel.Drawing.AlphaOffset(reader);
                case "blue": return new Zaldaren.Design.DataModel.Drawing.Blue(reader);
                case "blueMod": return new Zaldaren.Design.DataModel.Drawing.BlueModulation(reader);
                case "blueOff": return new Zaldaren.Design.DataModel.Drawing.BlueOffset(reader);
                // Some short names map to longer class names: comp to Complement, grad to
                // Graduation, inv to Inverse, invGamma to InverseGamma and lumEff to
                // LuminanceEffect.
                case "comp": return new Zaldaren.Design.DataModel.Drawing.Complement(reader);
                case "gamma": return new Zaldaren.Design.DataModel.Drawing.Gamma(reader);
                case "grad": return new Zaldaren.Design.DataModel.Drawing.Graduation(reader);
                case "gray": return new Zaldaren.Design.DataModel.Drawing.Gray(reader);
                case "green": return new Zaldaren.Design.DataModel.Drawing.Green(reader);
                case "greenMod": return new Zaldaren.Design.DataModel.Drawing.GreenModulation(reader);
                case "greenOff": return new Zaldaren.Design.DataModel.Drawing.GreenOffset(reader);
                case "hue": return new Zaldaren.Design.DataModel.Drawing.Hue(reader);
                case "hueMod": return new Zaldaren.Design.DataModel.Drawing.HueModulation(reader);
                case "hueOff": return new Zaldaren.Design.DataModel.Drawing.HueOffset(reader);
                case "inv": return new Zaldaren.Design.DataModel.Drawing.Inverse(reader);
                case "invGamma": return new Zaldaren.Design.DataModel.Drawing.InverseGamma(reader);
                // lum, lumEff, lumMod and lumOff are distinct names, so a match must be exact; a
                // prefix such as lum never matches lumMod.
                case "lum": return new Zaldaren.Design.DataModel.Drawing.Luminance(reader);
                case "lumEff": return new Zaldaren.Design.DataModel.Drawing.LuminanceEffect(reader);
                case "lumMod": return new Zaldaren.Design.DataModel.Drawing.LuminanceModulation(reader);
                case "lumOff": return new Zaldaren.Design.DataModel.Drawing.LuminanceOffset(reader);
                case "red": return new Zaldaren.Design.DataModel.Drawing.Red(reader);
                case "redMod": return new Zaldaren.Design.DataModel.Drawing.RedModulation(reader);
                case "redOff": return new Zaldaren.Design.DataModel.Drawing.RedOffset(reader);
                case "sat": return new Zaldaren.Design.DataModel.Drawing.Saturation(reader);
                case "satMod": return new Zaldaren.Design.DataModel.Drawing.SaturationModulation(reader);
                case "satOff": return new Zaldaren.Design.DataModel.Drawing.SaturationOffset(reader);
                case "shade": return new Zaldaren.Design.DataModel.Drawing.Shade(reader);
                case "tint": return new Zaldaren.Design.DataModel.Drawing.Tint(reader);
            }
            // An unrecognised name, including an empty one, returns null instead of throwing as
            // the model overload does, so callers must check the result.
            return null;
        }

        /// <summary>
        /// Builds an element with default contents from a local name, using the same thirty names
        /// as the reader overload. Adding an element type means adding a case here, in the reader
        /// switch and in the model switch, or the three entry points stop agreeing.
        /// </summary>
        public IThemeColorElement CreateElement(string localName)
        {
            switch (localName)
            {
                case "alpha": return new Zaldaren.Design.DataModel.Drawing.Alpha();
                case "alphaMod": return new Zaldaren.Design.DataModel.Drawing.AlphaModulation();
                case "alphaOff": return new Zaldaren.Design.DataModel.Drawing.AlphaOffset();
                case "blue": return new Zaldaren.Design.DataModel.Drawing.Blue();
                case "blueMod": return new Zaldaren.Design.DataModel.Drawing.BlueModulation();
                case "blueOff": return new Zaldaren.Design.DataModel.Drawing.BlueOffset();
                case "comp": return new Zaldaren.Design.DataModel.Drawing.Complement();
                case "gamma": return new Zaldaren.Design.DataModel.Drawing.Gamma();
                case "grad": return new Zaldaren.Design.DataModel.Drawing.Graduation();
                case "gray": return new Zaldaren.Design.DataModel.Drawing.Gray();
                case "green": return new Zaldaren.Design.DataModel.Drawing.Green();
                case "greenMod": return new Zaldaren.Design.DataModel.Drawing.GreenModulation();
                case "greenOff": return new Zaldaren.Design.DataModel.Drawing.GreenOffset();
                case "hue": return new Zaldaren.Design.DataModel.Drawing.Hue();
                case "hueMod": return new Zaldaren.Design.DataModel.Drawing.HueModulation();
                case "hueOff": return new Zaldaren.Design.DataModel.Drawing.HueOffset();
                case "inv": return new Zaldaren.Design.DataModel.Drawing.Inverse();
                case "invGamma": return new Zaldaren.Design.DataModel.Drawing.InverseGamma();
                case "lum": return new Zaldaren.Design.DataModel.Drawing.Luminance();
                case "lumEff": return new Zaldaren.Design.DataModel.Drawing.LuminanceEffect();
                case "lumMod": return new Zaldaren.Design.DataModel.Drawing.LuminanceModulation();
                case "lumOff": return new Zaldaren.Design.DataModel.Drawing.LuminanceOffset();
                case "red": return new Zaldaren.Design.DataModel.Drawing.Red();
                case "redMod": return new Zaldaren.Design.DataModel.Drawing.RedModulation();
                case "redOff": return new Zaldaren.Design.DataModel.Drawing.RedOffset();
                case "sat": return new Zaldaren.Design.DataModel.Drawing.Saturation();
                case "satMod": return new Zaldaren.Design.DataModel.Drawing.SaturationModulation();
                case "satOff": return new Zaldaren.Design.DataModel.Drawing.SaturationOffset();
                case "shade": return new Zaldaren.Design.DataModel.Drawing.Shade();
                case "tint": return new Zaldaren.Design.DataModel.Drawing.Tint();
            }
            // An unknown name yields null here too.
            return null;
        }

        /// <summary>
        /// Returns null for an unknown name and also for a known name whose element is not
        /// assignable to T, so null alone does not show which case occurred.
        /// </summary>
        public T CreateElement<T>(string localName) where T : class, IThemeColorElement
        {
            return CreateElement(localName) as T;
        }
    }
}
