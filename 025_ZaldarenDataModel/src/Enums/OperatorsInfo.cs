/*
 * Maps each Operators value to display text in three ways: a localized description and a localized
 * name, both read from Resources, and a literal symbol for showing the operator inline. The three
 * switches list the same sixteen members, and each throws ArgumentOutOfRangeException for any
 * value it doesn't list, so a new enum member needs a case in all three or callers get an
 * exception instead of text. None is the only member whose description and name come from one
 * shared resource, Resources.None, and its symbol is an empty string.
 */
using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class OperatorsInfo
    {
        /// <summary>
        /// Returns the longer localized explanation of the operator; the switch has no default
        /// branch, so any value outside the listed cases, such as an integer cast to Operators,
        /// falls through to the throw.
        /// </summary>
        public static String GetDescription(this Operators operators)
        {
            switch (operators)
            {
                case Zaldaren.DataModel.Enums.Operators.None:
                    // None reads the same resource here as in GetName, so both methods return
                    // identical text for it.
                    return Resources.None;

                case Zaldaren.DataModel.Enums.Operators.Addition:
                    return Resources.OperatorsAdditionDesc;

                case Zaldaren.DataModel.Enums.Operators.Subtraction:
                    return Resources.OperatorsSubtractionDesc;

                case Zaldaren.DataModel.Enums.Operators.Multiplication:
                    return Resources.OperatorsMultiplicationDesc;

                case Zaldaren.DataModel.Enums.Operators.Division:
                    return Resources.OperatorsDivisionDesc;

                case Zaldaren.DataModel.Enums.Operators.Assignment:
                    return Resources.OperatorsAssignmentDesc;

                case Zaldaren.DataModel.Enums.Operators.LessThan:
                    return Resources.OperatorsLessThanDesc;

                case Zaldaren.DataModel.Enums.Operators.GreaterThan:
                    return Resources.OperatorsGreaterThanDesc;

                case Zaldaren.DataModel.Enums.Operators.LessThanOrEqualTo:
                    return Resources.OperatorsLessThanOrEqualToDesc;

                case Zaldaren.DataModel.Enums.Operators.GreaterThanOrEqualTo:
                    return Resources.OperatorsGreaterThanOrEqualToDesc;

                case Zaldaren.DataModel.Enums.Operators.Equality:
                    return Resources.OperatorsEqualityDesc;

                case Zaldaren.DataModel.Enums.Operators.EqualityIgnoreCase:
                    return Resources.OperatorsEqualityIgnoreCaseDesc;

                case Zaldaren.DataModel.Enums.Operators.Inequality:
                    return Resources.OperatorsInequalityDesc;

                case Zaldaren.DataModel.Enums.Operators.InequalityIgnoreCase:
                    return Resources.OperatorsInequalityIgnoreCaseDesc;

                case Zaldaren.DataModel.Enums.Operators.Between:
                    return Resources.OperatorsBetweenDesc;

                case Zaldaren.DataModel.Enums.Operators.NOTAssignment:
                    return Resources.OperatorsNOTAssignmentDesc;
            }
            // Reached only when no case matched, so unlisted values raise an exception rather than
            // yielding a fallback string.
            throw new ArgumentOutOfRangeException("operators");
        }

        /// <summary>
        /// Returns the short localized name; the cases mirror GetDescription one for one, each
        /// reading the matching Name resource instead of the Desc one.
        /// </summary>
        public static String GetName(this Operators operators)
        {
            switch (operators)
            {
                case Zaldaren.DataModel.Enums.Operators.None:
                    return Resources.None;

                case Zaldaren.DataModel.Enums.Operators.Addition:
                    return Resources.OperatorsAdditionName;

                case Zaldaren.DataModel.Enums.Operators.Subtraction:
                    return Resources.OperatorsSubtractionName;

                case Zaldaren.DataModel.Enums.Operators.Multiplication:
                    return Resources.OperatorsMultiplicationName;

                case Zaldaren.DataModel.Enums.Operators.Division:
                    return Resources.OperatorsDivisionName;

                case Zaldaren.DataModel.Enums.Operators.Assignment:
                    return Resources.OperatorsAssignmentName;

                case Zaldaren.DataModel.Enums.Operators.LessThan:
                    return Resources.OperatorsLessThanName;

                case Zaldaren.DataModel.Enums.Operators.GreaterThan:
                    return Resources.OperatorsGreaterThanName;

                case Zaldaren.DataModel.Enums.Operators.LessThanOrEqualTo:
                    return Resources.OperatorsLessThanOrEqualToName;

                case Zaldaren.DataModel.Enums.Operators.GreaterThanOrEqualTo:
                    return Resources.OperatorsGreaterThanOrEqualToName;

                case Zaldaren.DataModel.Enums.Operators.Equality:
                    return Resources.OperatorsEqualityName;

                case Zaldaren.DataModel.Enums.Operators.EqualityIgnoreCase:
                    return Resources.OperatorsEqualityIgnoreCaseName;

                case Zaldaren.DataModel.Enums.Operators.Inequality:
                    return Resources.OperatorsInequalityName;

                case Zaldaren.DataModel.Enums.Operators.InequalityIgnoreCase:
                    return Resources.OperatorsInequalityIgnoreCaseName;

                case Zaldaren.DataModel.Enums.Operators.Between:
                    return Resources.OperatorsBetweenName;

                case Zaldaren.DataModel.Enums.Operators.NOTAssignment:
                    return Resources.OperatorsNOTAssignmentName;
            }
            throw new ArgumentOutOfRangeException("operators");
        }

        /// <summary>
        /// Returns a literal symbol; the mapping isn't one-to-one, so a symbol can't be turned back
        /// into a unique operator: "=" comes back for Assignment, Equality and EqualityIgnoreCase
        /// alike.
        /// </summary>
        public static String GetSymbol(this Operators operators)
        {
            switch (operators)
            {
                case Zaldaren.DataModel.Enums.Operators.None:
                    // None gives an empty string here, unlike the Resources.None text the other
                    // two methods return.
                    return String.Empty;

                case Zaldaren.DataModel.Enums.Operators.Addition:
                    return "+";

                case Zaldaren.DataModel.Enums.Operators.Subtraction:
                    return "-";

                case Zaldaren.DataModel.Enums.Operators.Multiplication:
                    return "*";

                case Zaldaren.DataModel.Enums.Operators.Division:
                    return "/";

                case Zaldaren.DataModel.Enums.Operators.Assignment:
                    return "=";

                case Zaldaren.DataModel.Enums.Operators.LessThan:
                    return "<";

                case Zaldaren.DataModel.Enums.Operators.GreaterThan:
                    return ">";

                case Zaldaren.DataModel.Enums.Operators.LessThanOrEqualTo:
                    return "<=";

                case Zaldaren.DataModel.Enums.Operators.GreaterThanOrEqualTo:
                    return ">=";

                // Equality and EqualityIgnoreCase both return "=", the same as Assignment, so case
                // sensitivity is not visible in the symbol.
                case Zaldaren.DataModel.Enums.Operators.Equality:
                    return "=";

                case Zaldaren.DataModel.Enums.Operators.EqualityIgnoreCase:
                    return "=";

                case Zaldaren.DataModel.Enums.Operators.Inequality:
                    // Inequality and its ignore-case variant share "<>", which differs from the
                    // "!=" returned for NOTAssignment.
                    return "<>";

                case Zaldaren.DataModel.Enums.Operators.InequalityIgnoreCase:
                    return "<>";

                case Zaldaren.DataModel.Enums.Operators.Between:
                    // Between has no literal symbol; it reuses the localized name resource, so its
                    // symbol is the same text GetName gives for Between.
                    return Resources.OperatorsBetweenName;

                case Zaldaren.DataModel.Enums.Operators.NOTAssignment:
                    return "!=";
            }
            throw new ArgumentOutOfRangeException("operators");
        }
    }
}
