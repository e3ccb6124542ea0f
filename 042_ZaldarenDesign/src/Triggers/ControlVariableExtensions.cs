/*
 * Parses a control variable's DefaultValue as a float, returning 0 when the text is null or cannot
 * be parsed.
 */
namespace Zaldaren.Design.Triggers;

public static class ControlVariableExtensions
{
    public static float ParseToFloat(this IControlVariable variable)
    {
        float.TryParse(variable.DefaultValue, out var val);
        return val;
    }
}
