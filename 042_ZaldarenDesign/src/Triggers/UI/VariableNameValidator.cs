/*
 * Checks a proposed variable name in a fixed order and returns the first failure: blank, leading
 * underscore, disallowed characters, then a clash with another project variable. The character
 * check runs only when the name differs from the variable's current name, and the clash check
 * ignores the variable itself, so an unchanged name passes. Each result maps to a user-facing
 * message, and a separate helper drops disallowed characters.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// Validates variable names using Unicode letter classification so non-Latin names (Russian, Hebrew, Arabic,
/// German umlauts, …) are accepted while invalid characters (punctuation, separators, controls) are rejected.
/// </summary>
public sealed class VariableNameValidator
{
    internal VariableNameValidationResult ValidateName(string variableName, IVariable variable, IVariables projectVariables)
    {
        if (string.IsNullOrWhiteSpace(variableName))
        {
            return VariableNameValidationResult.Empty;
        }

        // Underscores are allowed after the first character, so "a_b" passes but "_b" stops here.
        if (variableName.StartsWith("_", StringComparison.Ordinal))
        {
            return VariableNameValidationResult.StartsWithUnderscore;
        }

        // Skipping the character check for an unchanged name lets an existing variable keep its
        // name; a null variable means a new one, so the check always runs.
        if (variable is null || variable.Name != variableName)
        {
            var hasInvalidCharacter = variableName
                .ToCharArray()
                .Any(c => IsValidVariableNameChar(c) == false);

            if (hasInvalidCharacter)
            {
                return VariableNameValidationResult.InvalidCharacter;
            }
        }

        var existingVariable = projectVariables.GetVariableByName(variableName);
        // The comparison is by reference, so finding the variable being edited under this name is
        // not a duplicate.
        if (existingVariable is not null && ReferenceEquals(existingVariable, variable) == false)
        {
            return VariableNameValidationResult.Duplicate;
        }

        return VariableNameValidationResult.Valid;
    }

    public bool IsValidVariableNameChar(char character)
    {
        if (char.IsLetterOrDigit(character) || character == '_')
        {
            return true;
        }

        return char.GetUnicodeCategory(character) == UnicodeCategory.OtherLetter;
    }

    internal string GetErrorMessageForInvalidVariableName(VariableNameValidationResult validationResult, string variableName)
    {
        switch (validationResult)
        {
            case VariableNameValidationResult.Valid:
                return string.Empty;
            case VariableNameValidationResult.InvalidCharacter:
                return Properties.Resources.VariableNameContainsInvalidCharacters;
            case VariableNameValidationResult.Duplicate:
                return string.Format(
                    Properties.Resources.VarXExistsPickUniqueNameVariable,
                    variableName);
            case VariableNameValidationResult.StartsWithUnderscore:
                return Properties.Resources.VariableNameStartsWithUnderscore;
            case VariableNameValidationResult.Empty:
                return Properties.Resources.PleaseNameVar;
            default:
                throw new ArgumentOutOfRangeException(nameof(validationResult));
        }
    }

    /// <summary>
    /// For example, "my var!" becomes "myvar"; underscores are kept, so the result can still be
    /// empty or start with one.
    /// </summary>
    public string StripInvalidVariableChars(string variableName) =>
        new(variableName.ToCharArray().Where(IsValidVariableNameChar).ToArray());
}

internal enum VariableNameValidationResult
{
    Valid = 0,
    Empty = 1,
    InvalidCharacter = 2,
    StartsWithUnderscore = 3,
    Duplicate = 4
}
