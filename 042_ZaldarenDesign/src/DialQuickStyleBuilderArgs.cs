/*
 * Holds the arguments for one pointer style: the theme color type and style name stored by the
 * base class, plus the QuickStyleType and a flag that decides whether the style gets a shadow.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design;

public class DialQuickStyleBuilderArgs : QuickStyleBuilderArgs
{
    private readonly bool shadow;
    private readonly QuickStyleType quickStyleType;

    public bool Shadow => shadow;
    public QuickStyleType QuickStyleType => quickStyleType;

    public DialQuickStyleBuilderArgs(ThemeColorType themeColorType, QuickStyleType quickStyleType, string styleName, bool shadow) : base(themeColorType, styleName)
    {
        this.shadow = shadow;
        this.quickStyleType = quickStyleType;
    }
}
