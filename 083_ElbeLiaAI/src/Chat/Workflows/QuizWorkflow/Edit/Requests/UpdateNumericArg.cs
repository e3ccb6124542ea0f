/*
 * Replaces the numeric criterion of the option named by TargetId, using the same operator and
 * number fields as AddNumericArg.
 */
using System.ComponentModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Replaces the numeric evaluation criteria. Always provide the full new criteria.")]
public class UpdateNumericArg : TargetedEditRequest
{
    public NumericOperator Operator { get; set; }

    public double NumberA { get; set; }

    /// <summary>
    /// Leave this null unless the operator is Between, which needs a second number.
    /// </summary>
    [Description("Only provide when Operator is Between")]
    public double? NumberB { get; set; }

}
