/*
 * Why a theme is applied: selected, matching or all, added as new, or with a transition.
 */
namespace Zaldaren.Design;

public enum ThemeSelectionReason
{
    ApplyToSelected,
    ApplyToMatching,
    ApplyToAll,
    AddAsNew,
    AddTransition
}
