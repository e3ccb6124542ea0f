/*
 * A WPF validation rule that passes only when the bound value is a List of
 * ImportedTranslationFileItem; the list's entries are not inspected.
 */
using System.Windows.Controls;
using System.Collections.Generic;
using Zaldaren;

namespace ElbeLia.Localization
{
    public class ManualTranslationTargetLanguageRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (!(value is List<ImportedTranslationFileItem> rules))
            {
                // Null or any other type fails with no error content.
                return new ValidationResult(false, null);
            }
            return new ValidationResult(true, null);

        }
    }
}
