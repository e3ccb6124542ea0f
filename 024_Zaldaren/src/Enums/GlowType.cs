using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Preset members pair a theme accent with a glow size through the Glow attribute; Default and
    /// Custom carry none.
    /// </summary>
    [LocalizableDescription(typeof(GlowTypeInfo))]
    public enum GlowType
    {
        [XmlEnum("def")]
        Default = 0,
        [XmlEnum("cstm")]
        Custom = 1,
        /// <summary>
        /// None is the preset with no colour and size 0.
        /// </summary>
        [XmlEnum("none")]
        [Glow(ThemeColorType.None, 0)]
        None = 2,
        /// <summary>
        /// Presets are grouped by size (7, 11, 15, 24), with Accent1 to Accent6 inside each group,
        /// so value = 3 + 6 × group + (accent − 1).
        /// </summary>
        [XmlEnum("accent1_7")]
        [Glow(ThemeColorType.Accent1, 7)]
        Accent1_7px = 3,
        [XmlEnum("accent2_7")]
        [Glow(ThemeColorType.Accent2, 7)]
        Accent2_7px = 4,
        [XmlEnum("accent3_7")]
        [Glow(ThemeColorType.Accent3, 7)]
        Accent3_7px = 5,
        [XmlEnum("accent4_7")]
        [Glow(ThemeColorType.Accent4, 7)]
        Accent4_7px = 6,
        [XmlEnum("accent5_7")]
        [Glow(ThemeColorType.Accent5, 7)]
        Accent5_7px = 7,
        [XmlEnum("accent6_7")]
        [Glow(ThemeColorType.Accent6, 7)]
        Accent6_7px = 8,
        /// <summary>
        /// For example, Accent1 at 11 is 3 + 6 × 1 + 0 = 9.
        /// </summary>
        [XmlEnum("accent1_11")]
        [Glow(ThemeColorType.Accent1, 11)]
        Accent1_11px = 9,
        [XmlEnum("accent2_11")]
        [Glow(ThemeColorType.Accent2, 11)]
        Accent2_11px = 10,
        [XmlEnum("accent3_11")]
        [Glow(ThemeColorType.Accent3, 11)]
        Accent3_11px = 11,
        [XmlEnum("accent4_11")]
        [Glow(ThemeColorType.Accent4, 11)]
        Accent4_11px = 12,
        [XmlEnum("accent5_11")]
        [Glow(ThemeColorType.Accent5, 11)]
        Accent5_11px = 13,
        [XmlEnum("accent6_11")]
        [Glow(ThemeColorType.Accent6, 11)]
        Accent6_11px = 14,
        [XmlEnum("accent1_15")]
        [Glow(ThemeColorType.Accent1, 15)]
        Accent1_15px = 15,
        [XmlEnum("accent2_15")]
        [Glow(ThemeColorType.Accent2, 15)]
        Accent2_15px = 16,
        [XmlEnum("accent3_15")]
        [Glow(ThemeColorType.Accent3, 15)]
        Accent3_15px = 17,
        [XmlEnum("accent4_15")]
        [Glow(ThemeColorType.Accent4, 15)]
        Accent4_15px = 18,
        [XmlEnum("accent5_15")]
        [Glow(ThemeColorType.Accent5, 15)]
        Accent5_15px = 19,
        [XmlEnum("accent6_15")]
        [Glow(ThemeColorType.Accent6, 15)]
        Accent6_15px = 20,
        /// <summary>
        /// Accent6 at 24 gives the highest value, 3 + 6 × 3 + 5 = 26.
        /// </summary>
        [XmlEnum("accent1_24")]
        [Glow(ThemeColorType.Accent1, 24)]
        Accent1_24px = 21,
        [XmlEnum("accent2_24")]
        [Glow(ThemeColorType.Accent2, 24)]
        Accent2_24px = 22,
        [XmlEnum("accent3_24")]
        [Glow(ThemeColorType.Accent3, 24)]
        Accent3_24px = 23,
        [XmlEnum("accent4_24")]
        [Glow(ThemeColorType.Accent4, 24)]
        Accent4_24px = 24,
        [XmlEnum("accent5_24")]
        [Glow(ThemeColorType.Accent5, 24)]
        Accent5_24px = 25,
        [XmlEnum("accent6_24")]
        [Glow(ThemeColorType.Accent6, 24)]
        Accent6_24px = 26,
    }
}
