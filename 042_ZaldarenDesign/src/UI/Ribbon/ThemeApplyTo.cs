/*
 * Scope a theme is applied to; Matching is value 0 and therefore the default.
 */
namespace Zaldaren.Design.UI.Ribbon
{
    public enum ThemeApplyTo
    {
        Matching,
        All,
        Selected
    }
}
