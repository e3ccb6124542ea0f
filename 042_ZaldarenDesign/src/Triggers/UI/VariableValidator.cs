/*
 * Checks proposed variable names and default values and maps each VariableValidationResult to a
 * localized message. Name checks run in a fixed order: empty, leading underscore, characters,
 * duplicate. The first failure wins. The character check is skipped when an existing variable
 * keeps its current name. StripInvalidVariableNameChars uses the same character rule as the name
 * check.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Triggers.UI;

public sealed class VariableValidator
{
    internal VariableValidationResult ValidateName(string variableName, IVariable variable,
        IVariables projectVariables)
    {
        if (string.IsNullOrWhiteSpace(variableName))
        {
            return VariableValidationResult.Empty;
        }

        // This runs before the character check, so "_x" reports StartsWithUnderscore even though
        // underscores are otherwise allowed.
        if (variableName.StartsWith("_", StringComparison.Ordinal))
        {
            return VariableValidationResult.StartsWithUnderscore;
        }

        // Characters are checked only for new or renamed variables, so an existing variable
        // keeping its unchanged name passes this step.
        if (variable == null || variable.Name != variableName)
        {
            foreach (var ch in variableName)
            {
                if (!IsValidVariableNameChar(ch))
                    return VariableValidationResult.InvalidCharacter;
            }
        }

        // A match on the same variable is not a duplicate. With a null variable, any existing
        // match is one.
        var variableWithNewName = projectVariables.GetVariableByName(variableName);

        if (variableWithNewName is { } && variableWithNewName != variable)
        {
            return VariableValidationResult.Duplicate;
        }

        return VariableValidationResult.Valid;
    }

    internal VariableValidationResult ValidateDefaultValue(string defaultValue)
    {
        // Any surrogate code unit fails, so characters outside the Basic Multilingual Plane, such
        // as emoji, are rejected.
        if (defaultValue.Any(char.IsSurrogate))
            return VariableValidationResult.InvalidCharacter;

        return VariableValidationResult.Valid;
    }

    /// <summary>
    /// For example, 'é' and '7' pass, while '-' and ' ' fail.
    /// </summary>
    public bool IsValidVariableNameChar(char character)
    {
        // Disallow surrogates
        if (char.IsSurrogate(character))
            return false;

        // Allow letters (incl. diacritics), digits, and underscore
        if (char.IsLetterOrDigit(character) || character == '_')
            return true;

        // Allow Unicode "other letters" (rare scripts, etc.)
        var category = char.GetUnicodeCategory(character);
        return category == UnicodeCategory.OtherLetter;
    }


    internal string GetErrorMessageForInvalidVariableName(VariableValidationResult validationResult, string variableName)
    {
        switch (validationResult)
        {
            case VariableValidationResult.Valid:
                return string.Empty;
            case VariableValidationResult.InvalidCharacter:
                return Properties.Resources.VariableNameContainsInvalidCharacters;
            case VariableValidationResult.Duplicate:
                return string.Format(Properties.Resources.VarXExistsPickUniqueNameVariable, variableName);
            case VariableValidationResult.StartsWithUnderscore:
                return Properties.Resources.VariableNameStartsWithUnderscore;
            case VariableValidationResult.Empty:
                return Properties.Resources.PleaseNameVar;
            default:
                // Any result without a case here throws.
                throw new ArgumentOutOfRangeException("validationResult");
        }
    }

    internal string GetErrorMessageForInvalidVariableDefaultValue(VariableValidationResult validationResult,
        string defaultValue)
    {
        switch (validationResult)
        {
            case VariableValidationResult.Valid:
                return string.Empty;
            case VariableValidationResult.InvalidCharacter:
                return Properties.Resources.VariableDefaultValueContainsInvalidCharacters;
            // Only Valid and InvalidCharacter are expected for default values, and any other
            // result throws.
            default:
                throw new ArgumentOutOfRangeException("validationResult");
        }
    }

    public string StripInvalidVariableNameChars(string variableName)
    {
        // For example, "my var-1" becomes "myvar1".
        return new string(variableName.ToCharArray().Where(IsValidVariableNameChar).ToArray());
    }
}
