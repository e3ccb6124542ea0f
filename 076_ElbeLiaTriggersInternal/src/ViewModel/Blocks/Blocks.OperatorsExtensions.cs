/*
 * Maps operator enum values to the localized text shown in trigger blocks, with one overload for
 * value operators and one for state operators.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;
using Zaldaren.Enums;
using Zaldaren.Properties;

internal static class OperatorsExtensions
{
    /// <summary>
    /// None shows the unassigned text, and NOTAssignment shares the Toggle text used by the state
    /// overload. Any value not listed throws ArgumentOutOfRangeException, so a new Operators member
    /// needs an arm here. Arithmetic and set labels come from Zaldaren.Properties, and comparison
    /// labels come from Zaldaren.Design.Properties.
    /// </summary>
    public static string GetDisplayName(this Operators operators) => operators switch
    {
        Operators.None => Zaldaren.Design.Properties.Resources.Unassigned,
        Operators.Addition => Resources.OperatorsAdditionDesc,
        Operators.Subtraction => Resources.OperatorsSubtractionDesc,
        Operators.Multiplication => Resources.OperatorsMultiplicationDesc,
        Operators.Division => Resources.OperatorsDivisionDesc,
        Operators.Assignment => Resources.OperatorsSetDesc,
        Operators.LessThan => Zaldaren.Design.Properties.Resources.OperatorLessThan,
        Operators.GreaterThan => Zaldaren.Design.Properties.Resources.OperatorGreaterThan,
        Operators.LessThanOrEqualTo => Zaldaren.Design.Properties.Resources.OperatorLessThanOrEqual,
        Operators.GreaterThanOrEqualTo => Zaldaren.Design.Properties.Resources.OperatorGreaterThanOrEqual,
        Operators.Equality => Zaldaren.Design.Properties.Resources.OperatorEqualTo,
        Operators.EqualityIgnoreCase => Zaldaren.Design.Properties.Resources.OperatorEqualToIgnoreCase,
        Operators.Inequality => Zaldaren.Design.Properties.Resources.OperatorNotEqual,
        Operators.InequalityIgnoreCase => Zaldaren.Design.Properties.Resources.OperatorNotEqualIgnoreCase,
        Operators.Between => Zaldaren.Design.Properties.Resources.BetweenTwoValues,
        Operators.NOTAssignment => ElbeLia.Triggers.Properties.Resources.Toggle,
        _ => throw new ArgumentOutOfRangeException()
    };

    /// <summary>
    /// Only Assignment and NOTAssignment have text; every other StateOperators value throws.
    /// </summary>
    public static string GetDisplayName(this StateOperators operators) => operators switch
    {
        StateOperators.Assignment => ElbeLia.Triggers.Properties.Resources.SetState,
        StateOperators.NOTAssignment => ElbeLia.Triggers.Properties.Resources.Toggle,
        _ => throw new ArgumentOutOfRangeException()
    };
}
