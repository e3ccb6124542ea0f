/*
 * Holds metadata and text for operators. OperatorDataAttribute stores a list of VariableDataType
 * values and a Conditional flag. OperatorsInfo maps each Operators value to a localized
 * description, a localized name and a display symbol. All three mappings cover the same sixteen
 * members and throw ArgumentOutOfRangeException for anything else, so a new operator needs a case
 * in all three.
 */
using System;
using Zaldaren.Properties;

namespace Zaldaren.Enums;

using Resources = Zaldaren.Properties.Resources;

public sealed class OperatorDataAttribute : Attribute
{
    /// <summary>
    /// Starts as an empty array, so the getter never returns null even when the setter ignores what
    /// it is given.
    /// </summary>
    private VariableDataType[] variabledatatype = Array.Empty<VariableDataType>();

    /// <summary>
    /// The constructor goes through the VariableDataType setter. An empty vdatatypes array
    /// therefore leaves the property as an empty array, and a non-empty one is copied.
    /// </summary>
    public OperatorDataAttribute(VariableDataType[] vdatatypes, bool conditional)
    {
        VariableDataType = vdatatypes;
        Conditional = conditional;
    }

    public VariableDataType[] VariableDataType
    {
        get => variabledatatype;
        // An empty array is ignored and leaves the current value in place. A non-empty array is
        // cloned, so later changes to the caller's array do not reach the attribute.
        set
        {
            if (value.Length != 0)
            {
                variabledatatype = (VariableDataType[])value.Clone();
            }
        }
    }

    public bool Conditional { get; set; }
}

public static class OperatorsInfo
{
    /// <summary>
    /// None maps to the shared None resource here and in GetName. The other members map to their
    /// own Desc entries.
    /// </summary>
    public static string GetDescription(this Operators operators)
    {
        return operators switch
        {
            Operators.None => Resources.None,
            Operators.Addition => Resources.OperatorsAdditionDesc,
            Operators.Subtraction => Resources.OperatorsSubtractionDesc,
            Operators.Multiplication => Resources.OperatorsMultiplicationDesc,
            Operators.Division => Resources.OperatorsDivisionDesc,
            Operators.Assignment => Resources.OperatorsAssignmentDesc,
            Operators.LessThan => Resources.OperatorsLessThanDesc,
            Operators.GreaterThan => Resources.OperatorsGreaterThanDesc,
            Operators.LessThanOrEqualTo => Resources.OperatorsLessThanOrEqualToDesc,
            Operators.GreaterThanOrEqualTo => Resources.OperatorsGreaterThanOrEqualToDesc,
            Operators.Equality => Resources.OperatorsEqualityDesc,
            Operators.EqualityIgnoreCase => Resources.OperatorsEqualityIgnoreCaseDesc,
            Operators.Inequality => Resources.OperatorsInequalityDesc,
            Operators.InequalityIgnoreCase => Resources.OperatorsInequalityIgnoreCaseDesc,
            Operators.Between => Resources.OperatorsBetweenDesc,
            Operators.NOTAssignment => Resources.OperatorsNOTAssignmentDesc,
            _ => throw new ArgumentOutOfRangeException(nameof(operators))
        };
    }

    public static string GetName(this Operators operators)
    {
        return operators switch
        {
            Operators.None => Resources.None,
            Operators.Addition => Resources.OperatorsAdditionName,
            Operators.Subtraction => Resources.OperatorsSubtractionName,
            Operators.Multiplication => Resources.OperatorsMultiplicationName,
            Operators.Division => Resources.OperatorsDivisionName,
            Operators.Assignment => Resources.OperatorsAssignmentName,
            Operators.LessThan => Resources.OperatorsLessThanName,
            Operators.GreaterThan => Resources.OperatorsGreaterThanName,
            Operators.LessThanOrEqualTo => Resources.OperatorsLessThanOrEqualToName,
            Operators.GreaterThanOrEqualTo => Resources.OperatorsGreaterThanOrEqualToName,
            Operators.Equality => Resources.OperatorsEqualityName,
            Operators.EqualityIgnoreCase => Resources.OperatorsEqualityIgnoreCaseName,
            Operators.Inequality => Resources.OperatorsInequalityName,
            Operators.InequalityIgnoreCase => Resources.OperatorsInequalityIgnoreCaseName,
            Operators.Between => Resources.OperatorsBetweenName,
            Operators.NOTAssignment => Resources.OperatorsNOTAssignmentName,
            _ => throw new ArgumentOutOfRangeException(nameof(operators))
        };
    }

    /// <summary>
    /// Symbols are not unique: Assignment, Equality and EqualityIgnoreCase all give "=", and
    /// Inequality and InequalityIgnoreCase both give "&lt;&gt;". A symbol therefore cannot be
    /// mapped back to one operator, and case sensitivity does not show in it. None gives an empty
    /// string.
    /// </summary>
    public static string GetSymbol(this Operators operators)
    {
        return operators switch
        {
            Operators.None => string.Empty,
            Operators.Addition => "+",
            Operators.Subtraction => "-",
            Operators.Multiplication => "*",
            Operators.Division => "/",
            Operators.Assignment => "=",
            Operators.LessThan => "<",
            Operators.GreaterThan => ">",
            Operators.LessThanOrEqualTo => "<=",
            Operators.GreaterThanOrEqualTo => ">=",
            Operators.Equality => "=",
            Operators.EqualityIgnoreCase => "=",
            Operators.Inequality => "<>",
            Operators.InequalityIgnoreCase => "<>",
            Operators.Between => Resources.OperatorsBetweenName,
            Operators.NOTAssignment => "!=",
            _ => throw new ArgumentOutOfRangeException(nameof(operators))
        };
    }
}
