using System.Windows;
using System.Windows.Media;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.Localization.Internal.UI;

internal static class DialogFooterWidth
{
    // Width the window needs beyond the footer's own content.
    private const double FooterChrome = 42;

    /// <summary>
    /// Only ever widens the window. A footer measuring 300 needs 342, and a window already at least
    /// that wide is left alone.
    /// </summary>
    public static void ExpandToFitFooter(DialogWindow window)
    {
        if (window.Footer is not FrameworkElement footer)
            return;

        // Measure with the window's text formatting mode, then clear the local value again.
        TextOptions.SetTextFormattingMode(footer, TextOptions.GetTextFormattingMode(window));

        // Infinite bounds give the footer's natural width with nothing wrapped or clipped.
        footer.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        var willFit = footer.DesiredSize.Width + FooterChrome;

        footer.ClearValue(TextOptions.TextFormattingModeProperty);

        if (willFit <= window.Width)
            return;

        window.Width = willFit;
    }
}
