/*
 * Wraps an xAPI statement template, meaning JSON text with %name% variable references, as an
 * immutable record. The renaming methods return a new record produced by a regex replace over
 * every reference. ToJson substitutes current variable values as JSON literals, so the result can
 * be parsed to validate the statement or to read its verb id.
 */
using Zaldaren.Design.Publish.Player;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zaldaren.Design.Triggers
{
    public record XApiJsonTemplate(string Template)
    {
        /// <summary>
        /// Validation parses the template after substitution, so references to unknown variables
        /// stay as text and can make parsing fail. With validateObject set, a top-level "verb" and
        /// "object" must both exist, and the first one missing is named in the error.
        /// </summary>
        public bool IsValidStatementJson(bool validateObject, IEnumerable<IVariable> variables, out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                var obj = JToken.Parse(ToJson(variables));

                if (validateObject)
                {
                    var requiredProps = new[] { "verb", "object" };
                    foreach (var p in requiredProps)
                    {
                        if (obj[p] is null)
                        {
                            errorMessage = string.Format(Properties.Resources.XApiStatementMustIncludeX, p);
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (JsonReaderException ex)
            {
                // Parse errors report the JSON path, line and position. Any other exception, such
                // as a failed value conversion in ToJson, reports only its message.
                errorMessage = string.Format(Properties.Resources.InvalidXApiStatementMessage, ex.Path, ex.LineNumber, ex.LinePosition);
            }
            catch (Exception ex)
            {
                errorMessage = string.Format(Properties.Resources.InvalidXApiStatementExceptionMessage, ex.Message);
            }

            return false;
        }

        public MatchCollection GetVariableMatches() => Regex.Matches(Template, Variables.VarRefRegex, RegexOptions.Multiline | RegexOptions.CultureInvariant);

        public bool TryGetVerb(IEnumerable<IVariable> variables, out string verb)
        {
            verb = string.Empty;

            try
            {
                var json = ToJson(variables);
                // Missing verb or id, or invalid JSON, throws here. The catch below turns that
                // into a false return.
                verb = JToken.Parse(json)["verb"]["id"].ToString();
                return true;
            }
            catch { }

            return false;
        }

        public XApiJsonTemplate RenameVariable(IVariable variable, string oldName) => ReplaceVariables((match) =>
        {
            // Names are compared ignoring case, and every non-matching reference is returned
            // unchanged.
            return oldName.Equals(match.Value, StringComparison.OrdinalIgnoreCase)
                ? variable.Name
                : match.Value;
        });

        public XApiJsonTemplate RenameVariablesForPublish(IVariables variables) => ReplaceVariables((match) =>
        {
            var variable = variables.GetVariableByName(match.Value);
            // Names with no matching variable are kept as they are. Property-type variables become
            // their property path, and all others become a "_player" path built by PlayerUtils.
            return variable is null
                ? match.Value
                : variable.VariableType is Enums.VariableType.Property
                    ? variable.PropertyPath //leave motif variables
                    : PlayerUtils.BuildPath("_player", variable.Name); //Do not change
        });

        XApiJsonTemplate ReplaceVariables(MatchEvaluator evaluator)
        {
            // Matches are scanned from the end of the template toward its start. The shared
            // evaluator decides each replacement.
            var s = Regex.Replace(
                Template,
                Variables.VarRefRegex,
                evaluator,
                RegexOptions.Multiline | RegexOptions.RightToLeft | RegexOptions.CultureInvariant);

            // Copies the record with only Template changed, so the original stays untouched.
            return this with { Template = s };
        }

        /// <summary>
        /// Returns the template unchanged when it is not valid JSON, for example while unquoted
        /// references remain.
        /// </summary>
        public string TryPrettify()
        {
            try
            {
                var parsedJson = JsonConvert.DeserializeObject(Template);
                return JsonConvert.SerializeObject(parsedJson, Formatting.Indented);
            }
            catch { }
            return Template;
        }

        public string ToJson(IEnumerable<IVariable> vars)
        {
            var template = Template;

            // Plain ordinal, case-sensitive text replacement, unlike the rename methods, which
            // ignore case. Variables are applied in the order given.
            foreach (var variable in vars.ToArray())
                template = template.Replace(XApiHelper.ToVariable(variable.Name), ToJsonValue(variable), StringComparison.Ordinal);

            return template;
        }

        /// <summary>
        /// Booleans become true or false. Numbers are parsed in the current culture and written
        /// invariantly, with 0 for unparseable text, so "abc" gives "0". Strings are inserted raw,
        /// without quotes or escaping, so the template must supply the quotes. Any other data type
        /// throws.
        /// </summary>
        private static string ToJsonValue(IVariable variable) => variable.VariableDataType switch
        {
            Enums.VariableDataType.Boolean => Convert.ToBoolean(variable.Value).ToString().ToLowerInvariant(),
            Enums.VariableDataType.String => variable.Value,
            Enums.VariableDataType.Number => (double.TryParse(variable.Value, out double result) ? result : 0D).ToString(CultureInfo.InvariantCulture),
            _ => throw new ArgumentOutOfRangeException(),
        };
    }
}
