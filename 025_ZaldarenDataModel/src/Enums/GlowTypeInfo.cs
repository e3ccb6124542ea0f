using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the GlowType values.
    /// </summary>
    public static class GlowTypeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this GlowType glowType)
        {
            return glowType switch
            {
                GlowType.Default => Resources.GlowTypeDefault,
                GlowType.Custom => Resources.GlowTypeCustom,
                GlowType.None => Resources.GlowTypeNone,
                GlowType.Accent1_7px => Resources.GlowTypeAccent1_7px,
                GlowType.Accent2_7px => Resources.GlowTypeAccent2_7px,
                GlowType.Accent3_7px => Resources.GlowTypeAccent3_7px,
                GlowType.Accent4_7px => Resources.GlowTypeAccent4_7px,
                GlowType.Accent5_7px => Resources.GlowTypeAccent5_7px,
                GlowType.Accent6_7px => Resources.GlowTypeAccent6_7px,
                GlowType.Accent1_11px => Resources.GlowTypeAccent1_11px,
                GlowType.Accent2_11px => Resources.GlowTypeAccent2_11px,
                GlowType.Accent3_11px => Resources.GlowTypeAccent3_11px,
                GlowType.Accent4_11px => Resources.GlowTypeAccent4_11px,
                GlowType.Accent5_11px => Resources.GlowTypeAccent5_11px,
                GlowType.Accent6_11px => Resources.GlowTypeAccent6_11px,
                GlowType.Accent1_15px => Resources.GlowTypeAccent1_15px,
                GlowType.Accent2_15px => Resources.GlowTypeAccent2_15px,
                GlowType.Accent3_15px => Resources.GlowTypeAccent3_15px,
                GlowType.Accent4_15px => Resources.GlowTypeAccent4_15px,
                GlowType.Accent5_15px => Resources.GlowTypeAccent5_15px,
                GlowType.Accent6_15px => Resources.GlowTypeAccent6_15px,
                GlowType.Accent1_24px => Resources.GlowTypeAccent1_24px,
                GlowType.Accent2_24px => Resources.GlowTypeAccent2_24px,
                GlowType.Accent3_24px => Resources.GlowTypeAccent3_24px,
                GlowType.Accent4_24px => Resources.GlowTypeAccent4_24px,
                GlowType.Accent5_24px => Resources.GlowTypeAccent5_24px,
                GlowType.Accent6_24px => Resources.GlowTypeAccent6_24px,
                _ => throw new ArgumentOutOfRangeException(nameof(glowType))
            };
        }
    }
}
