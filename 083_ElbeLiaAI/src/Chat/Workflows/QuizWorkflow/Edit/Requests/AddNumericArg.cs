/*
 * Carries a request to add a numeric answer criterion: an operator with one number, or with a
 * second number when the operator is Between.
 */
using System.ComponentModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

public class AddNumericArg : EditRequest
{
    public NumericOperator Operator { get; set; }

    public double NumberA { get; set; }

    [Description("Only provide when Operator is Between")]
    public double? NumberB { get; set; }
}
