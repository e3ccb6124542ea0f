/*
 * Shared text defaults for markdown rendering: base font size, theme font name, horizontal-only
 * page padding.
 */
using Zaldaren.Windows.Forms.Metro;
using System.Windows;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

internal static class MarkdownTextDefaults
{
    public const double FontSize = 14;

    public static string FontName => MetroTheme.Fontname;

    public static Thickness PagePadding => new Thickness(4, 0, 4, 0);
}
