/*
 * Integer-valued theme color graduation: Apply changes a WPF color in place for a color type and
 * scheme, and GetGraduationPercentage maps a System.Drawing color to a percentage.
 */
using System;
using System.Drawing;
using System.Windows.Media;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Drawing
{
    public interface IGraduation : IValueType, IThemeColorElement, ICloneable, IXElementCreator
    {
        void Apply(Enums.ThemeColorType colorType, Enums.ThemeColorScheme colorScheme, ref System.Windows.Media.Color color);

        int GetGraduationPercentage(System.Drawing.Color color);
    }
}
