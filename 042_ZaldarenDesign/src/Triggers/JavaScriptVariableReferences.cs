/*
 * Finds the variables a trigger's JavaScript reads or writes by scanning for GetVar or SetVar
 * calls whose first argument is a string literal. GetReferencedVariableNames extracts the literal
 * names, unescapes them, and drops duplicates that differ only in case. GetVariablesUsed resolves
 * those names against the trigger's variable collection and wraps each match as a reference item
 * tagged with the JavaScript property name. Names built at runtime, such as GetVar(name), are not
 * found.
 */
namespace Zaldaren.Design.Triggers;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.Collections;

internal static class JavaScriptVariableReferences
{
    public const string PropertyName = "JavaScript";

    private const int MaxCodePoint = 0x10FFFF;

    /// <summary>
    /// The first letter may be G, g, S or s. The literal must open and close with the same quote,
    /// cannot span lines or contain any quote character, and must be followed by a comma or closing
    /// parenthesis. For example, SetVar('score', 1) yields score.
    /// </summary>
    private static readonly Regex VariableAccessRegex = new(
        @"\b[GgSs]etVar\s*\(\s*(?<quote>[""'`])(?<name>[^""'`\r\n]+)\k<quote>\s*[,)]",
        RegexOptions.CultureInvariant);

    private static readonly Regex EscapeSequenceRegex = new(
        @"\\(?:u\{(?<code>[0-9A-Fa-f]{1,6})\}|u(?<code>[0-9A-Fa-f]{4})|x(?<code>[0-9A-Fa-f]{2})|(?<character>.))",
        RegexOptions.Singleline | RegexOptions.CultureInvariant);

    public static List<VariableReferenceItem> GetVariablesUsed(ITriggerBase trigger, ITriggerBase referenceTrigger)
    {
        // With no variable collection there is nothing to resolve, so the result is an empty list.
        var variables = trigger.Variables;
        if (variables == null)
        {
            return new List<VariableReferenceItem>();
        }

        // Names with no matching variable are dropped. When ITrigger is null, Guid.Empty is used
        // for the owning object.
        return GetReferencedVariableNames(trigger.Data.JavaScript)
            .Select(variables.GetVariableByName)
            .Where(variable => variable != null)
            .Select(variable => new VariableReferenceItem(
                variable.Guid,
                trigger.ITrigger?.Guid ?? Guid.Empty,
                trigger.Name,
                referenceTrigger,
                PropertyName))
            .ToList();
    }

    public static IReadOnlyList<string> GetReferencedVariableNames(string script)
    {
        if (string.IsNullOrEmpty(script))
        {
            return Array.Empty<string>();
        }

        var names = new List<string>();

        // Duplicates are compared after unescaping and ignoring case. The first spelling found is
        // kept, in script order.
        names.AddRange(VariableAccessRegex
            .Matches(script)
            .Cast<Match>()
            .Select(match => DecodeEscapeSequences(match.Groups["name"].Value))
            .Distinct(StringComparer.OrdinalIgnoreCase));
        
        return names.AsReadOnly();
    }

    private static string DecodeEscapeSequences(string literal) => literal.IndexOf('\\') < 0
        ? literal
        : EscapeSequenceRegex.Replace(literal, match =>
        {
            if (match.Groups["code"].Success)
            {
                var codePoint = int.Parse(match.Groups["code"].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return codePoint <= char.MaxValue
                    ? ((char)codePoint).ToString()
                    : codePoint <= MaxCodePoint
                        ? char.ConvertFromUtf32(codePoint)
                        : match.Value;
            }

            // Letter escapes map to their control characters. Any other escaped character,
            // including a backslash, stands for itself.
            return match.Groups["character"].Value switch
            {
                "b" => "\b",
                "f" => "\f",
                "n" => "\n",
                "r" => "\r",
                "t" => "\t",
                "v" => "\v",
                "0" => "\0",
                { } value => value,
            };
        });
}
