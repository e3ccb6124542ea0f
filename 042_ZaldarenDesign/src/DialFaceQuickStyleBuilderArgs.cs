/*
 * Holds the arguments for one face or pin style: the theme color type and style name stored by the
 * base class, plus the QuickStyleType, which is fixed at construction.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design;

public class DialFaceQuickStyleBuilderArgs : QuickStyleBuilderArgs
{
    private readonly QuickStyleType quickStyleType;

    public QuickStyleType QuickStyleType => quickStyleType;

    public DialFaceQuickStyleBuilderArgs(ThemeColorType themeColorType, QuickStyleType quickStyleType, string styleName) : base(themeColorType, styleName)
    {
        this.quickStyleType = quickStyleType;
    }
}
