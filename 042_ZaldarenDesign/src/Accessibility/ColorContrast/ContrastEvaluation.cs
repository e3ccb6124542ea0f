/*
 * Immutable result of a contrast check, created only through the three factory methods.
 */
using System;

namespace Zaldaren.Design.Accessibility.ColorContrast;

internal sealed class ContrastEvaluation
{
    public ContrastEvaluationStatus Status { get; }
    public ContrastFinding Finding { get; }
    public ContrastIndeterminateReason? IndeterminateReason { get; }

    private ContrastEvaluation(
        ContrastEvaluationStatus status,
        ContrastFinding finding,
        ContrastIndeterminateReason? indeterminateReason)
    {
        Status = status;
        Finding = finding;
        IndeterminateReason = indeterminateReason;
    }

    /// <summary>
    /// Pass and Fail must carry a finding. Indeterminate carries no finding, only a reason, so
    /// callers must null-check Finding, as the fix applier does.
    /// </summary>
    public static ContrastEvaluation Pass(ContrastFinding finding)
    {
        return new ContrastEvaluation(ContrastEvaluationStatus.Pass,
            finding ?? throw new ArgumentNullException(nameof(finding)), null);
    }

    public static ContrastEvaluation Fail(ContrastFinding finding)
    {
        return new ContrastEvaluation(ContrastEvaluationStatus.Fail,
            finding ?? throw new ArgumentNullException(nameof(finding)), null);
    }

    public static ContrastEvaluation Indeterminate(ContrastIndeterminateReason reason)
    {
        return new ContrastEvaluation(ContrastEvaluationStatus.Indeterminate, null, reason);
    }
}
