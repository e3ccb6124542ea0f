/*
 * Converts between a variable's string value and a control's float value, using the invariant
 * culture in both directions.
 */
using Zaldaren.Design.Triggers;
using System.Globalization;

namespace Zaldaren.Design.Shapes.Controls;

public static class VariableControlValueHandler
{
    /// <summary>
    /// The control value is compared with the variable's default value, not its current value. When
    /// the default cannot be parsed, nothing is written.
    /// </summary>
    public static void SyncVariableWithControlValue(IVariableControl control)
    {
        var value = ParseValue(control.Variable.DefaultValue);
        if (value == null)
        {
            return;
        }

        if (control.ControlValue != value.Value)
        {
            control.Variable.UpdateValue(FormatVariableString(control.ControlValue));
        }
    }

    /// <summary>
    /// Unparseable text falls back to the minimum before clamping. With a range of 0 to 100, "abc"
    /// gives 0 and "150" gives 100.
    /// </summary>
    public static float ParseVariableString(string variableValue, float minimumValue, float maximumValue)
    {
        var value = ParseValue(variableValue) ?? minimumValue;
        return MathEx.Constrain(value, minimumValue, maximumValue);
    }

    public static string FormatVariableString(float variableValue)
    {
        return variableValue.ToString(CultureInfo.InvariantCulture);
    }

    private static float? ParseValue(string variableValue)
    {
        if (!float.TryParse(variableValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var parsed))
        {
            return null;
        }

        return parsed;
    }
}
