using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Pairs a glow preset's enum field with the theme color and spread used to draw it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GlowAttribute : DescriptionAttribute
    {
        public GlowAttribute(ThemeColorType themeColorType, int spread)
        {
            ThemeColorType = themeColorType;
            Spread = spread;
        }

        public ThemeColorType ThemeColorType { get; }

        public int Spread { get; }
    }
}
