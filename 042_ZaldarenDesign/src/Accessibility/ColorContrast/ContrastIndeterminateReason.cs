/*
 * Reasons a contrast check ends indeterminate, from a missing theme, appearance, foreground or
 * background to load, sampling, theme resolution and general evaluation failures.
 */
namespace Zaldaren.Design.Accessibility.ColorContrast;

internal enum ContrastIndeterminateReason
{
    MissingDrawingTheme,
    MissingSlideAppearance,
    MissingForeground,
    MissingBackground,
    DocumentLoadFailure,
    NoEvaluableSpans,
    UnsupportedBackgroundSampling,
    ThemeResolutionFailure,
    EvaluationFailure
}
