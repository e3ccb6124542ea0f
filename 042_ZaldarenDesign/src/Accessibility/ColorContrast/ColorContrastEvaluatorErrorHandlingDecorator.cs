/*
 * Decorates an IColorContrastEvaluator so that any exception from either Evaluate overload is
 * logged and turned into an Indeterminate result. Callers never see the exception.
 */
using Serilog;
using System;

namespace Zaldaren.Design.Accessibility.ColorContrast;

internal sealed class ColorContrastEvaluatorErrorHandlingDecorator : IColorContrastEvaluator
{
    private readonly IColorContrastEvaluator evaluator;
    private readonly ILogger logger;

    public ColorContrastEvaluatorErrorHandlingDecorator(IColorContrastEvaluator evaluator, ILogger logger)
    {
        this.evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
        // The evaluator null check runs first, so GetType is safe here. A null logger makes this
        // null, which then throws for the logger argument.
        var colorContrastEvaluatorLogger = logger?.ForContext(evaluator.GetType());
        this.logger = colorContrastEvaluatorLogger ?? throw new ArgumentNullException(nameof(logger));
    }

    public ContrastEvaluation Evaluate(Shapes.ITextBoxBase textBox)
    {
        return Evaluate(() => evaluator.Evaluate(textBox));
    }

    public ContrastEvaluation Evaluate(Shapes.ITextBoxBase textBox, ContrastProposal proposal)
    {
        return Evaluate(() => evaluator.Evaluate(textBox, proposal));
    }

    /// <summary>
    /// Both public overloads send their call through here as a closure, so the catch and the
    /// fallback are shared. Every exception type is caught and becomes Indeterminate with
    /// EvaluationFailure.
    /// </summary>
    private ContrastEvaluation Evaluate(Func<ContrastEvaluation> evaluate)
    {
        try
        {
            return evaluate();
        }
        catch (Exception ex)
        {
            logger.Error(ex, "Unhandled exception while evaluating color contrast");
            return ContrastEvaluation.Indeterminate(ContrastIndeterminateReason.EvaluationFailure);
        }
    }
}
