/*
 * Carries a set of theme fonts for an event, with a Close flag that stays true unless the
 * two-argument constructor sets it.
 */
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.UI;

public sealed class ThemeFontEventArgs : System.EventArgs
{
    public IThemeFonts Fonts { get; }

    public bool Close { get; } = true;

    public ThemeFontEventArgs(IThemeFonts fonts)
    {
        this.Fonts = fonts;
    }

    public ThemeFontEventArgs(IThemeFonts fonts, bool close) :
        this(fonts)
    {
        this.Close = close;
    }
}
