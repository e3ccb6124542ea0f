/*
 * Reads a glow effect's color and radius and classifies the pair as one of the preset glow types.
 * The constructor parses the color through ColorInfoEx.FromParentNode and the rad attribute as a
 * long. GlowType then matches a scheme accent color against four exact radii, and every other
 * combination maps to None.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System.Xml;
    using Zaldaren.Enums;

    sealed class GlowInfoEx {
        public GlowInfoEx(XmlNode glowNode, XmlNamespaceManager namespaceManager) {
            ColorInfoEx = ColorInfoEx.FromParentNode(glowNode, namespaceManager);
            // Radius stays in the raw units of the rad attribute. DrawingML lengths are EMUs,
            // 12700 per point, which is why 63500 lines up with the 5 point presets.
            Radius = XmlParser.ParseAttributeAsLong(glowNode, "rad");
        }

        long Radius {
            get;
            set;
        }
        ColorInfoEx ColorInfoEx {
            get;
            set;
        }
        
        
        /// <summary>
        /// Only a scheme color whose theme color is Accent1 through Accent6 can match; a literal
        /// RGB or any other color class makes the cast yield null and the result None.
        /// </summary>
        public GlowType GlowType {
            get {
                // The as cast returns null instead of throwing, so a null color also falls through
                // to None.
                var schemeColorInfoEx = ColorInfoEx as SchemeColorInfoEx;
                if (schemeColorInfoEx != null) {
                    switch (schemeColorInfoEx.ThemeColorType) {
                        case ThemeColorType.Accent1:
                            // Only exact matches count: 63500, 101600, 139700 and 228600 EMUs are
                            // 5, 8, 11 and 18 points. A radius of 63501 or 76200 breaks out of the
                            // inner switch and ends at None.
                            switch (Radius) {
                                case 63500:
                                    return GlowType.Accent1_5Pt;
                                case 101600:
                                    return GlowType.Accent1_8Pt;
                                case 139700:
                                    return GlowType.Accent1_11Pt;
                                case 228600:
                                    return GlowType.Accent1_18Pt;
                            }
                            break;
                        case ThemeColorType.Accent2:
                            switch (Radius) {
                                case 63500:
                                    return GlowType.Accent2_5Pt;
                                case 101600:
                                    return GlowType.Accent2_8Pt;
                                case 139700:
                                    return GlowType.Accent2_11Pt;
                                case 228600:
                                    return GlowType.Accent2_18Pt;
                            }
                            break;
                        case ThemeColorType.Accent3:
                            switch (Radius) {
                                case 63500:
                                    return GlowType.Accent3_5Pt;
                                case 101600:
                                    return GlowType.Accent3_8Pt;
                                case 139700:
                                    return GlowType.Accent3_11Pt;
                                case 228600:
                                    return GlowType.Accent3_18Pt;
                            }
                            break;
                        case ThemeColorType.Accent4:
                            switch (Radius) {
                                case 63500:
                                    return GlowType.Accent4_5Pt;
                                case 101600:
                                    return GlowType.Accent4_8Pt;
                                case 139700:
                                    return GlowType.Accent4_11Pt;
                                case 228600:
                                    return GlowType.Accent4_18Pt;
                            }
                            break;
                        case ThemeColorType.Accent5:
                            switch (Radius) {
                                case 63500:
                                    return GlowType.Accent5_5Pt;
                                case 101600:
                                    return GlowType.Accent5_8Pt;
                                case 139700:
                                    return GlowType.Accent5_11Pt;
                                case 228600:
                                    return GlowType.Accent5_18Pt;
                            }
                            break;
                        case ThemeColorType.Accent6:
                            switch (Radius) {
                                case 63500:
                                    return GlowType.Accent6_5Pt;
                                case 101600:
                                    return GlowType.Accent6_8Pt;
                                case 139700:
                                    return GlowType.Accent6_11Pt;
                                case 228600:
                                    return GlowType.Accent6_18Pt;
                            }
                            break;
                    }
                }

                // Reached for non-scheme colors, for theme colors other than the six accents, and
                // for accent colors whose radius is not one of the four presets, such as Accent2
                // with radius 127000 (10 points).
                return GlowType.None;
            }
        }
    }
}
