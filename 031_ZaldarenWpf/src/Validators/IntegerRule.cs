/*
 * Accepts a binding value only when it is a string that int.TryParse reads as a 32-bit integer;
 * "1.5" fails, and so does "2147483648" because it lies beyond int's range.
 */
using System.Globalization;
using System.Windows.Controls;

#nullable enable
namespace Zaldaren.Wpf.Validators;

public sealed class IntegerRule : ValidationRule
{
    public override ValidationResult Validate(object? value, CultureInfo cultureInfo)
    {
        if (value is string str)
        {
            if (!int.TryParse(str, out _))
            {
                return new ValidationResult(false, Properties.Resources.PleaseEnterANumber);
            }
            return ValidationResult.ValidResult;
        }

        // Null and non-string values fail with the same message as unparsable text.
        return new ValidationResult(false, Properties.Resources.PleaseEnterANumber);
    }
}
