/*
 * Rewrites %name% references in alt text into ampersand-and-semicolon references to known
 * variables. The rewrite runs once in the constructor, and ToString returns the stored result.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design
{
    internal sealed class AltTextBuilder
    {
        /// <summary>
        /// The lookbehind makes each match zero-width, placed just after a %...% pair. Group 1
        /// holds the text between the percent signs.
        /// </summary>
        const string Pattern = @"(?<=%(.*?)%)";
        const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Multiline |
                                        RegexOptions.IgnorePatternWhitespace;
        readonly string formattedAltText;

        AltTextBuilder(string altText, IVariables variables)
        {
            if (altText == null) throw new ArgumentNullException(nameof(altText));
            if (variables == null) throw new ArgumentNullException(nameof(variables));

            formattedAltText = FormatVariableReferences(altText, variables);
        }

        MatchCollection GetMatches(string altText)
        {
            return Regex.Matches(altText, Pattern, Options);
        }

        string FormatVariableReferences(string altText, IVariables variables)
        {
            var matches = GetMatches(altText);
            // Text without any match is returned as given, without building a StringBuilder.
            if (matches.Count == 0) return altText;

            var result = new StringBuilder(altText);
            foreach (Match match in matches)
            {
                if (match.Groups.Count >= 2)
                {
                    var variableName = match.Groups[1].Value;

                    // A name that matches no variable stays in the text unchanged.
                    // StringBuilder.Replace changes every occurrence, so a reference that appears
                    // twice is fully handled by its first match.
                    var variable = variables.GetVariableByName(variableName);
                    if (variable != null)
                    {
                        var originalName = "%" + variableName + "%";
                        if (string.IsNullOrEmpty(variable.PropertyPath))
                        {
                            // A variable with an empty PropertyPath maps under _player, so
                            // %Points% becomes &_player.Points;.
                            result.Replace(originalName, $"&{"_player"}.{variable.Name};");
                        }
                        result.Replace(originalName, $"&{variable.PropertyPath};");
                    }
                }
            }
            return result.ToString();
        }

        public override string ToString()
        {
            return formattedAltText;
        }
 
        /// <summary>
        /// Both arguments must be non-null, or the constructor throws ArgumentNullException.
        /// </summary>
        public static string CreateString(string altText, IVariables variables)
        {
            return new AltTextBuilder(altText, variables).ToString();
        }

    }
}
