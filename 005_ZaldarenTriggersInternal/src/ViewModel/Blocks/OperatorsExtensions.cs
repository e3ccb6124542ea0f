/*
 * Maps each Operators value to its localized display text; Unassigned maps to the Unassigned
 * label. Any value without a case, including an integer cast outside the enum, throws
 * ArgumentOutOfRangeException, so every operator needs a case here before it can be shown.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    using Zaldaren.Design.Properties;

    internal static class OperatorsExtensions
    {
        /// <summary>
        /// Arithmetic and assignment operators use the Desc resources, comparison operators use the
        /// Operator resources, and Between uses BetweenTwoValues.
        /// </summary>
        public static string GetDisplayName(this Operators operators)
        {
            switch (operators)
            {
                case Operators.Unassigned:
                    return Resources.Unassigned;

                case Operators.AdditionOperator:
                    return Resources.OperatorsAdditionDesc;

                case Operators.SubtractionOperator:
                    return Resources.OperatorsSubtractionDesc;

                case Operators.MultiplyOperator:
                    return Resources.OperatorsMultiplicationDesc;

                case Operators.DivideOperator:
                    return Resources.OperatorsDivisionDesc;

                case Operators.AssignmentOperator:
                    return Resources.OperatorsAssignmentDesc;

                case Operators.LessThan:
                    return Resources.OperatorLessThan;
                case Operators.GreaterThan:
                    return Resources.OperatorGreaterThan;

                case Operators.LessThanOrEqualTo:
                    return Resources.OperatorLessThanOrEqual;

                case Operators.GreaterThanOrEqualTo:
                    return Resources.OperatorGreaterThanOrEqual;

                case Operators.EqualTo:
                    return Resources.OperatorEqualTo;

                case Operators.EqualToIgnoreCase:
                    return Resources.OperatorEqualToIgnoreCase;

                case Operators.NotEqualTo:
                    return Resources.OperatorNotEqual;

                case Operators.NotEqualToIgnoreCase:
                    return Resources.OperatorNotEqualIgnoreCase;

                case Operators.Between:
                    return Resources.BetweenTwoValues;

                case Operators.NOTAssignmentOperator:
                    return Resources.OperatorsNOTAssignmentDesc;

                default:
                    // Thrown with no parameter name or message.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
