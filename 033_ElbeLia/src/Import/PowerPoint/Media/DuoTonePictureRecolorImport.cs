/*
 * Maps a PowerPoint duotone picture effect, which is given as two colors, onto one of the fixed
 * PictureRecolor presets of the design model. The constructor reads the colors from the duotone
 * element's children. Recolor picks Sepia if either color reports sepia. Otherwise it combines a
 * dark or light variation, taken from a preset black or white color, with the theme slot of the
 * first scheme color. Both Apply overloads run that mapping against the caller's color map and
 * write the result to the target. ReplaceColorPlaceholder builds a new instance with placeholder
 * colors substituted and leaves this one unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2019.Drawing.SVG;
using DocumentFormat.OpenXml.Office2010.PowerPoint;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Media
{
    internal sealed class DuoTonePictureRecolorImport : PictureRecolorImport
    {
        public DuoTonePictureRecolorImport(Duotone duotone)
        {
            // Each child of the duotone element is treated as a color choice, in document order.
            // The assertion expects exactly two, but construction goes on with whatever count is
            // present.
            List<OpenXmlElement> colors = duotone.Elements().ToList();
            PowerPointImportLog.Assert(2 == colors.Count, "Unexpected color count");

            if (colors.Any())
            {
                // A child that FromColorChoiceElement cannot turn into a ColorImport becomes a
                // FallbackColorImport instead of staying null.
                ColorImportOne = ColorImport.FromColorChoiceElement(colors[0]) ?? new FallbackColorImport();
            }

            // With only one child, ColorImportTwo is left null.
            if (colors.Count > 1)
            {
                ColorImportTwo = ColorImport.FromColorChoiceElement(colors[1]) ?? new FallbackColorImport();
            }
        }

        /// <summary>
        /// Used by ReplaceColorPlaceholder to build the substituted copy; the arguments are stored
        /// exactly as given.
        /// </summary>
        public DuoTonePictureRecolorImport(ColorImport colorImportOne, ColorImport colorImportTwo)
        {
            ColorImportOne = colorImportOne;
            ColorImportTwo = colorImportTwo;
        }

        private ColorImport ColorImportOne { get; }

        private ColorImport ColorImportTwo { get; }

        public enum ColorVariationType
        {
            Dark,
            Light,
        }

        /// <summary>
        /// Reads the variation from the first color if it is a preset color, and only otherwise
        /// from the second. A preset first color that is neither black nor white stops the search
        /// without checking the second. For example, preset red followed by preset black logs a
        /// warning and yields Light.
        /// </summary>
        private ColorVariationType VariationType()
        {
            PresetColorImport one = ColorImportOne as PresetColorImport;
            PresetColorImport two = ColorImportTwo as PresetColorImport;
            if (one != null)
            {
                if (one.BaseColor == System.Drawing.Color.Black)
                {
                    return ColorVariationType.Dark;
                }

                if (one.BaseColor == System.Drawing.Color.White)
                {
                    return ColorVariationType.Light;
                }
            }
            else if (two != null)
            {
                if (two.BaseColor == System.Drawing.Color.Black)
                {
                    return ColorVariationType.Dark;
                }

                if (two.BaseColor == System.Drawing.Color.White)
                {
                    return ColorVariationType.Light;
                }
            }

            PowerPointImportLog.Logger.Warning("Using fallback duotone contrast color");
            return ColorVariationType.Light;
        }

        /// <summary>
        /// Resolves the theme slot through the color map, trying ColorImportOne before
        /// ColorImportTwo. With no scheme color it returns the enum's default value, and Recolor
        /// then maps that value like any other.
        /// </summary>
        private ThemeColorType FirstThemeColorType(ColorMapImport colorMapImport)
        {
            SchemeColorImport one = ColorImportOne as SchemeColorImport;
            SchemeColorImport two = ColorImportTwo as SchemeColorImport;
            if (one != null)
            {
                return one.ThemeColorType(colorMapImport);
            }

            if (two != null)
            {
                return two.ThemeColorType(colorMapImport);
            }

            return default;
        }

        /// <summary>
        /// Sepia takes precedence over the theme mapping. Otherwise the theme slot selects the
        /// preset family and the variation selects its Light or Dark form. Dark2 and Light2 give
        /// BackgroundDark and BackgroundLight whatever the variation, and any other slot leaves
        /// None. For example, preset white plus scheme Accent3 gives Light and Accent3, and
        /// therefore Accent3Light.
        /// </summary>
        private PictureRecolor Recolor(ColorMapImport colorMapImport)
        {
            PictureRecolor targetRecolor = PictureRecolor.None;
            if (IsSepia())
            {
                targetRecolor = PictureRecolor.Sepia;
            }
            else
            {
                ColorVariationType variationType = VariationType();
                ThemeColorType themeColorType = FirstThemeColorType(colorMapImport);
                switch (variationType)
                {
                    case ColorVariationType.Light:
                        switch (themeColorType)
                        {
                            case ThemeColorType.Dark2:
                                targetRecolor = PictureRecolor.BackgroundDark;
                                break;
                            case ThemeColorType.Light2:
                                targetRecolor = PictureRecolor.BackgroundLight;
                                break;
                            case ThemeColorType.Accent1:
                                targetRecolor = PictureRecolor.Accent1Light;
                                break;
                            case ThemeColorType.Accent2:
                                targetRecolor = PictureRecolor.Accent2Light;
                                break;
                            case ThemeColorType.Accent3:
                                targetRecolor = PictureRecolor.Accent3Light;
                                break;
                            case ThemeColorType.Accent4:
                                targetRecolor = PictureRecolor.Accent4Light;
                                break;
                            case ThemeColorType.Accent5:
                                targetRecolor = PictureRecolor.Accent5Light;
                                break;
                            case ThemeColorType.Accent6:
                                targetRecolor = PictureRecolor.Accent6Light;
                                break;
                        }
                        break;
                    case ColorVariationType.Dark:
                        switch (themeColorType)
                        {
                            case ThemeColorType.Dark2:
                                targetRecolor = PictureRecolor.BackgroundDark;
                                break;
                            case ThemeColorType.Light2:
                                targetRecolor = PictureRecolor.BackgroundLight;
                                break;
                            case ThemeColorType.Accent1:
                                targetRecolor = PictureRecolor.Accent1Dark;
                                break;
                            case ThemeColorType.Accent2:
                                targetRecolor = PictureRecolor.Accent2Dark;
                                break;
                            case ThemeColorType.Accent3:
                                targetRecolor = PictureRecolor.Accent3Dark;
                                break;
                            case ThemeColorType.Accent4:
                                targetRecolor = PictureRecolor.Accent4Dark;
                                break;
                            case ThemeColorType.Accent5:
                                targetRecolor = PictureRecolor.Accent5Dark;
                                break;
                            case ThemeColorType.Accent6:
                                targetRecolor = PictureRecolor.Accent6Dark;
                                break;
                        }
                        break;
                }
            }

            return targetRecolor;
        }

        public override void Apply(ColorMapImport colorMapImport, IPictureShape storylinePicture)
        {
            storylinePicture.Recolor = Recolor(colorMapImport);
        }

        public override void Apply(ColorMapImport colorMapImport, IPictureFormat pictureFormat)
        {
            pictureFormat.Recolor = Recolor(colorMapImport);
        }

        /// <summary>
        /// True if either color reports sepia. Both colors are dereferenced, so neither may be null
        /// here.
        /// </summary>
        private bool IsSepia()
        {
            return IsSepiaColor(ColorImportOne) || IsSepiaColor(ColorImportTwo);
        }

        private bool IsSepiaColor(ColorImport colorImport)
        {
            return colorImport.IsSepia;
        }

        /// <summary>
        /// A placeholder in either color marks the whole recolor as needing substitution.
        /// </summary>
        public override bool HasColorPlaceholder => ColorImportOne.IsColorPlaceholder || ColorImportTwo.IsColorPlaceholder;

        /// <summary>
        /// Without a placeholder the same instance is returned. Otherwise both colors go through
        /// ReplacePlaceholder and a new instance is built, so this object is never modified.
        /// </summary>
        public override PictureRecolorImport ReplaceColorPlaceholder(ColorImport replaceColorImport)
        {
            if (replaceColorImport == null)
            {
                throw new ArgumentNullException("replaceColorImport");
            }

            if (HasColorPlaceholder)
            {
                // The null-conditional calls carry a missing color into the copy as null.
                ColorImport one = ColorImportOne?.ReplacePlaceholder(replaceColorImport);
                ColorImport two = ColorImportTwo?.ReplacePlaceholder(replaceColorImport);
                return new DuoTonePictureRecolorImport(one, two);
            }

            return this;
        }
    }
}
