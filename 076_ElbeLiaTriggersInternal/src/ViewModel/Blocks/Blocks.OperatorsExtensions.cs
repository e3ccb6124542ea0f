namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;
using Zaldaren.Enums;
using Zaldaren.Properties;

/// <summary>
/// Maps operator enums to their localized display text.
/// </summary>
internal static class OperatorsExtensions
{
    /// <summary>
    /// Any value not listed throws, so a new operator needs a matching entry here.
    /// </summary>
    public static string GetDisplayName(this Operators operators) => operators switch
    {
        Operators.Unassigned => Zaldaren.Design.Properties.Resources.Unassigned,
        Operators.Addition => Resources.OperatorsAdditionDesc,
        Operators.Subtraction => Resources.OperatorsSubtractionDesc,
        Operators.Multiplication => Resources.OperatorsMultiplicationDesc,
        Operators.Division => Resources.OperatorsDivisionDesc,
        Operators.Set => Resources.OperatorsSetDesc,
        Operators.LessThan => Zaldaren.Design.Properties.Resources.OperatorLessThan,
        Operators.GreaterThan => Zaldaren.Design.Properties.Resources.OperatorGreaterThan,
        Operators.LessThanOrEqual => Zaldaren.Design.Properties.Resources.OperatorLessThanOrEqual,
        Operators.GreaterThanOrEqual => Zaldaren.Design.Properties.Resources.OperatorGreaterThanOrEqual,
        Operators.EqualTo => Zaldaren.Design.Properties.Resources.OperatorEqualTo,
        Operators.EqualToIgnoreCase => Zaldaren.Design.Properties.Resources.OperatorEqualToIgnoreCase,
        Operators.NotEqual => Zaldaren.Design.Properties.Resources.OperatorNotEqual,
        Operators.NotEqualIgnoreCase => Zaldaren.Design.Properties.Resources.OperatorNotEqualIgnoreCase,
        Operators.BetweenTwoValues => Zaldaren.Design.Properties.Resources.BetweenTwoValues,
        Operators.Toggle => Storyline.Triggers.Properties.Resources.Toggle,
        _ => throw new ArgumentOutOfRangeException()
    };

    /// <summary>
    /// Only Set and Toggle are handled; other values throw.
    /// </summary>
    public static string GetDisplayName(this StateOperators operators) => operators switch
    {
        StateOperators.Set => Storyline.Triggers.Properties.Resources.SetState,
        StateOperators.Toggle => Storyline.Triggers.Properties.Resources.Toggle,
        _ => throw new ArgumentOutOfRangeException()
    };
}
