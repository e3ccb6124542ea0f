/*
 * Carries the target text box, the proposed values, and three callbacks for
 * ColorContrastFixApplier. All five are required at construction.
 */
using Zaldaren.Design.Shapes;
using System;

namespace Zaldaren.Design.Accessibility.ColorContrast;

internal sealed class ColorContrastFixRequest
{
    public ITextBoxBase TextBox { get; }
    public ContrastProposal Proposal { get; }
    /// <summary>
    /// The three callbacks are called only after a fix has actually been applied, in this order:
    /// publish the new evaluation, request focus with its status, then invalidate issues.
    /// </summary>
    public Action<ContrastEvaluation> PublishPostcondition { get; }
    public Action<ContrastEvaluationStatus> RequestFocus { get; }
    public Action InvalidateIssues { get; }

    public ColorContrastFixRequest(
        ITextBoxBase textBox,
        ContrastProposal proposal,
        Action<ContrastEvaluation> publishPostcondition,
        Action<ContrastEvaluationStatus> requestFocus,
        Action invalidateIssues)
    {
        TextBox = textBox ?? throw new ArgumentNullException(nameof(textBox));
        Proposal = proposal ?? throw new ArgumentNullException(nameof(proposal));
        PublishPostcondition = publishPostcondition ?? throw new ArgumentNullException(nameof(publishPostcondition));
        RequestFocus = requestFocus ?? throw new ArgumentNullException(nameof(requestFocus));
        InvalidateIssues = invalidateIssues ?? throw new ArgumentNullException(nameof(invalidateIssues));
    }
}
