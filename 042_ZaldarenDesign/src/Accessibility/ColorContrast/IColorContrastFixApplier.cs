/*
 * Applies a contrast fix request and returns the resulting contrast evaluation.
 */
namespace Zaldaren.Design.Accessibility.ColorContrast;

internal interface IColorContrastFixApplier
{
    ContrastEvaluation Apply(ColorContrastFixRequest request);
}
