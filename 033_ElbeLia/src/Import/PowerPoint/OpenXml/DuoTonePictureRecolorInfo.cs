/*
 * Maps an a:duotone recolour node to a single PictureRecolor value. The constructor parses the
 * node's first two child nodes into colours. PictureRecolor checks for sepia first. Otherwise it
 * combines VariationType, which comes from a black or white preset colour, with ThemeColorType,
 * which comes from a scheme colour, to choose a dark or light accent or background recolour. Any
 * combination that names no such target falls back to GrayScale.
 */
using System.Drawing;
using System.Xml;

using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class DuoTonePictureRecolorInfo : PictureRecolorInfo
    {
        public const string NodeName = "a:duotone";

        /// <summary>
        /// Parsed from the first child of the duotone node; null if that child has an unrecognised
        /// colour name.
        /// </summary>
        private ColorInfoEx ColorInfoExOne { get; set; }

        /// <summary>
        /// Parsed from the second child of the duotone node; null if that child has an unrecognised
        /// colour name.
        /// </summary>
        private ColorInfoEx ColorInfoExTwo { get; set; }

        /// <summary>
        /// The first colour decides only when it is a preset colour. The second is consulted only
        /// when the first is not a preset. A white preset as the second colour gives Light.
        /// </summary>
        private ColorVariationType VariationType
        {
            get
            {
                var presetColorInfoOne = this.ColorInfoExOne as PresetColorInfoEx;
                var presetColorInfoTwo = this.ColorInfoExTwo as PresetColorInfoEx;
                if (presetColorInfoOne != null)
                {
                    if (presetColorInfoOne.BaseColor == Color.Black)
                    {
                        return ColorVariationType.Dark;
                    }
                    else if (presetColorInfoOne.BaseColor == Color.White)
                    {
                        return ColorVariationType.Light;
                    }
                }
                else if (presetColorInfoTwo != null)
                {
                    if (presetColorInfoTwo.BaseColor == Color.Black)
                    {
                        return ColorVariationType.Dark;
                    }
                    else if (presetColorInfoTwo.BaseColor == Color.White)
                    {
                        return ColorVariationType.Light;
                    }
                }

                return ColorVariationType.None;
            }
        }

        /// <summary>
        /// The first colour's scheme type wins when that colour is a scheme colour, otherwise the
        /// second's. With neither, the enum's default value is returned.
        /// </summary>
        private ThemeColorType ThemeColorType
        {
            get
            {
                var schemeColorInfoOne = this.ColorInfoExOne as SchemeColorInfoEx;
                var schemeColorInfoTwo = this.ColorInfoExTwo as SchemeColorInfoEx;
                if (schemeColorInfoOne != null)
                {
                    return schemeColorInfoOne.ThemeColorType;
                }
                else if (schemeColorInfoTwo != null)
                {
                    return schemeColorInfoTwo.ThemeColorType;
                }

                return default(ThemeColorType);
            }
        }

        /// <summary>
        /// Example: a preset black first colour and a scheme accent2 second colour give Dark and
        /// Accent2, hence DarkAccent2. A preset white first colour with a scheme bg2 second colour
        /// gives LightBackground2.
        /// </summary>
        public override PictureRecolor PictureRecolor
        {
            get
            {
                // Sepia is tested before the variation, so a sepia colour wins even when the other
                // colour would select an accent recolour.
                if (this.IsSepia())
                {
                    return PictureRecolor.Sepia;
                }

                switch (this.VariationType)
                {
                    case ColorVariationType.Dark:
                        switch (this.ThemeColorType)
                        {
                            case ThemeColorType.Accent1:
                                return PictureRecolor.DarkAccent1;

                            case ThemeColorType.Accent2:
                                return PictureRecolor.DarkAccent2;

                            case ThemeColorType.Accent3:
                                return PictureRecolor.DarkAccent3;

                            case ThemeColorType.Accent4:
                                return PictureRecolor.DarkAccent4;

                            case ThemeColorType.Accent5:
                                return PictureRecolor.DarkAccent5;

                            case ThemeColorType.Accent6:
                                return PictureRecolor.DarkAccent6;

                            case ThemeColorType.Background2:
                                return PictureRecolor.DarkBackground2;

                            // A dark variation with any theme type other than the six accents and
                            // Background2 becomes GrayScale. This includes the default type
                            // returned when neither colour is a scheme colour.
                            default:
                                return PictureRecolor.GrayScale;
                        }

                    case ColorVariationType.Light:
                        switch (this.ThemeColorType)
                        {
                            case ThemeColorType.Accent1:
                                return PictureRecolor.LightAccent1;

                            case ThemeColorType.Accent2:
                                return PictureRecolor.LightAccent2;

                            case ThemeColorType.Accent3:
                                return PictureRecolor.LightAccent3;

                            case ThemeColorType.Accent4:
                                return PictureRecolor.LightAccent4;

                            case ThemeColorType.Accent5:
                                return PictureRecolor.LightAccent5;

                            case ThemeColorType.Accent6:
                                return PictureRecolor.LightAccent6;

                            case ThemeColorType.Background2:
                                return PictureRecolor.LightBackground2;

                            // Same fallback as the dark branch: unmatched theme types under a
                            // light variation give GrayScale.
                            default:
                                return PictureRecolor.GrayScale;
                        }
                }

                // Reached for ColorVariationType.None, when neither colour is a black or white
                // preset that fixes the variation.
                return PictureRecolor.GrayScale;
            }
        }

        /// <summary>
        /// Only the first two child nodes are read, by position; any later children are ignored.
        /// </summary>
        public DuoTonePictureRecolorInfo(XmlNode recolorNode, XmlNamespaceManager namespaceManager, string imagePath)
            : base(imagePath)
        {
            var colorNodes = recolorNode.ChildNodes;

            this.ColorInfoExOne = ColorInfoEx.FromColorNode(colorNodes[0], namespaceManager);
            this.ColorInfoExTwo = ColorInfoEx.FromColorNode(colorNodes[1], namespaceManager);
        }

        /// <summary>
        /// True when either colour alone satisfies ColorInfoEx.IsSepia; the two colours need not
        /// agree.
        /// </summary>
        private bool IsSepia()
        {
            if (this.IsSepiaColor(this.ColorInfoExOne) ||
                this.IsSepiaColor(this.ColorInfoExTwo))
            {
                return true;
            }

            return false;
        }

        private bool IsSepiaColor(ColorInfoEx colorInfoEx)
        {
            return colorInfoEx.IsSepia;
        }

        /// <summary>
        /// Dark and Light come from black or white preset colours; None means no colour decided the
        /// variation.
        /// </summary>
        public enum ColorVariationType
        {
            None,
            Dark,
            Light
        }
    }
}
