/*
 * Evaluates text contrast for a text box, either as it stands or under a proposal, returning a
 * ContrastEvaluation both ways.
 */
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Accessibility.ColorContrast;

internal interface IColorContrastEvaluator
{
    ContrastEvaluation Evaluate(ITextBoxBase textBox);

    ContrastEvaluation Evaluate(ITextBoxBase textBox, ContrastProposal proposal);
}
