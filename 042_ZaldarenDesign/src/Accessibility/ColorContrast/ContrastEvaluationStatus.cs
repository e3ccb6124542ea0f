/*
 * Three outcomes of a contrast check: pass, fail, or indeterminate.
 */
namespace Zaldaren.Design.Accessibility.ColorContrast;

internal enum ContrastEvaluationStatus
{
    Pass,
    Fail,
    Indeterminate
}
