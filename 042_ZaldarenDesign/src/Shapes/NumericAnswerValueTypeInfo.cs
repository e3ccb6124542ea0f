using System;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Labels the numeric answer comparisons for the designer; an unlisted value throws.
/// </summary>
internal static class NumericAnswerValueTypeInfo
{
    public static string GetDescription(this NumericAnswerValueType valueType)
    {
        return valueType switch
        {
            NumericAnswerValueType.none => Zaldaren.Resources.Properties.Resources.None,
            NumericAnswerValueType.EqualTo => "Equal to",
            NumericAnswerValueType.Between => "Between",
            NumericAnswerValueType.GreaterThan => "Greater than",
            NumericAnswerValueType.GreaterThanOrEqualTo => "Greater than or equal to",
            NumericAnswerValueType.LessThan => "Less than",
            NumericAnswerValueType.LessThanOrEqualTo => "Less than or equal to",
            NumericAnswerValueType.NotEqualTo => "Not equal to",
            NumericAnswerValueType.NotBetween => "Not between",
            _ => throw new ArgumentOutOfRangeException(nameof(valueType))
        };
    }
}
