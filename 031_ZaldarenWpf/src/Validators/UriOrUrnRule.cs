/*
 * Accepts a non-empty string that is a well-formed absolute URI; a value starting with urn:, in
 * any letter case, must also match UrnRegex, which is narrower than the general URI check.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Zaldaren.Wpf.Validators
{
    /// <summary>
    /// UrnRegex needs a namespace identifier of 1 to 32 letters, digits or hyphens that starts with
    /// a letter or digit, then a colon and a non-empty string from its listed characters;
    /// "urn:isbn:0451450523" matches, "urn:-x:y" does not.
    /// </summary>
    public sealed class UriOrUrnRule : ValidationRule
    {
        // https://datatracker.ietf.org/doc/html/rfc8141
        private static readonly Regex UrnRegex = new(@"^urn:[a-z0-9][a-z0-9-]{0,31}:[a-z0-9()+,\-.:=@;$_!*'%/?#]+$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        public override ValidationResult Validate(object? value, CultureInfo cultureInfo)
        {
            // Null, non-string and empty values are rejected before any URI parsing.
            if (value is not string str || string.IsNullOrEmpty(str))
            {
                return new ValidationResult(false, Properties.Resources.PleaseEnterValidUrIUrn);
            }

            var validUri = Uri.IsWellFormedUriString(str, UriKind.Absolute);

            if (validUri && str.StartsWith("urn:", StringComparison.OrdinalIgnoreCase))
            {
                validUri = UrnRegex.IsMatch(str);
            }

            if (!validUri)
            {
                return new ValidationResult(false, Properties.Resources.PleaseEnterValidUrIUrn);
            }

            return ValidationResult.ValidResult;
        }
    }
}
