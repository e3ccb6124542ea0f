/*
 * Comparison operators for numeric quiz options, including a Between range.
 */
namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;

public enum NumericOperator
{
   EqualTo,
   Between,
   GreaterThan,
   GreaterThanOrEqualTo,
   LessThan,
   LessThanOrEqualTo,
   NotEqualTo
}
