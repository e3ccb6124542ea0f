/*
 * Accepts a binding value only when it is a string that double.TryParse can read; the overload
 * used parses with the thread's current culture, so the accepted number format follows that
 * culture.
 */
using System.Globalization;
using System.Windows.Controls;

#nullable enable
namespace Zaldaren.Wpf.Validators;

public sealed class DoubleRule : ValidationRule
{
    public override ValidationResult Validate(object? value, CultureInfo cultureInfo)
    {
        if (value is string str)
        {
            if (!double.TryParse(str, out _))
            {
                return new ValidationResult(false, Properties.Resources.PleaseEnterANumber);
            }
            return ValidationResult.ValidResult;
        }

        // Null and any non-string value fail with the same message as unparsable text.
        return new ValidationResult(false, Properties.Resources.PleaseEnterANumber);
    }
}
