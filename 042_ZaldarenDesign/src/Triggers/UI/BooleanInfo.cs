using System;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// The texts of a true/false value: the saved form ("true", "false", as variables and conditions
/// keep their values) and the localized form shown in the trigger UI.
/// </summary>
public static class BooleanInfo
{
    private const string SavedTrue = "true";
    private const string SavedFalse = "false";

    public static string GetDescription(this Boolean value) => ToLocalizedString(value == Boolean.True);

    public static string GetSaveAsString(Boolean value) => value == Boolean.True ? SavedTrue : SavedFalse;

    /// <summary>
    /// A saved value reads as true when it says "true" in any case; anything else is false.
    /// </summary>
    public static Boolean GetBoolean(string value) =>
        string.Equals(value?.Trim(), SavedTrue, StringComparison.OrdinalIgnoreCase) ? Boolean.True : Boolean.False;

    public static string ToLocalizedString(bool value) =>
        value ? Zaldaren.Resources.Properties.Resources.BooleanTrue : Zaldaren.Resources.Properties.Resources.BooleanFalse;

    public static string ToLocalizedString(string value) => BooleanValueToLocalizedString(value);

    public static string BooleanValueToLocalizedString(string value) => ToLocalizedString(GetBoolean(value) == Boolean.True);

    /// <summary>
    /// Turns a value typed or picked in the UI (localized, or already saved) back into its saved form.
    /// </summary>
    public static string TranslatedStringToEnglishString(string value)
    {
        var trimmed = value?.Trim();
        if (string.Equals(trimmed, ToLocalizedString(true), StringComparison.CurrentCultureIgnoreCase) ||
            string.Equals(trimmed, SavedTrue, StringComparison.OrdinalIgnoreCase))
        {
            return SavedTrue;
        }
        return SavedFalse;
    }
}
