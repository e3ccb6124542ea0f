/*
 * Fixed accessibility thresholds: suggested alt text maximum of 150 and suggested minimum font
 * size of 12.
 */
namespace Zaldaren.Design.Accessibility.Checkers;

public static class AccessibilityCheckerConstants
{
    public const int AltTextMaxSuggestedLength = 150;
    public const float MinimumSuggestedFontSize = 12f;
}
