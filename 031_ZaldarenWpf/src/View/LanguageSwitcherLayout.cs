/*
 * Caps the language list's height so the window's bottom stays within the work area, limited to
 * the preferred maximum and never below 68.
 */
using System;

namespace Zaldaren.Wpf.View;

static class LanguageSwitcherLayout
{
    public const double MinimumLanguageListHeight = 68;

    public static double CalculateLanguageListMaxHeight(
        double workAreaBottom,
        double windowTop,
        double windowHeight,
        double languageListHeight,
        double preferredMaxHeight)
    {
        var fixedHeight = windowHeight - languageListHeight;
        var availableHeight = workAreaBottom - windowTop - fixedHeight;
        return Math.Max(MinimumLanguageListHeight, Math.Min(preferredMaxHeight, availableHeight));
    }
}
