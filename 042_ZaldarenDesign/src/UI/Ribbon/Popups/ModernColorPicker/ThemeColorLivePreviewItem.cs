/*
 * Holds a theme color and a context string as a live-preview item. Both are set only in the
 * constructor.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

internal sealed class ThemeColorLivePreviewItem : IThemeColorLivePreviewItem, ILivePreviewItem
{
    public ThemeColor ThemeColor { get; }

    public string Context { get; }

    public ThemeColorLivePreviewItem(ThemeColor themeColor, string context)
    {
        ThemeColor = themeColor;
        Context = context;
    }
}
