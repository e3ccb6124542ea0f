/*
 * Describes one numeric test, an operator with one or two bounds, which the copy constructor
 * duplicates along with the inherited Id.
 */
using Zaldaren;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;

internal class NumericEvaluationCriteria : Option
{
    public NumericOperator Operator { get; set; }
 
    public double Value1 { get; set; }

    [Description(
        "Only used for Between Operator")]
    public double? Value2 { get; set; }

    public NumericEvaluationCriteria()
    {
    }

    public NumericEvaluationCriteria(NumericEvaluationCriteria other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        Operator = other.Operator;
        Value1 = other.Value1;
        Value2 = other.Value2;
    }
}
