namespace Zaldaren.Globalization.HumanTranslationReview
{
    /// <summary>
    /// Provides utility methods for working with translation JSON data, including string normalization for JSON
    /// compatibility.
    /// </summary>
    /// <remarks>TranslationsJsonHelpers is intended for scenarios where translation data must be serialized to
    /// or deserialized from JSON, and where compatibility with consumers expecting underscore-delimited property names
    /// is required. All methods are static and do not modify external state.</remarks>
    public class TranslationsJsonHelpers
    {
        #region Methods

        /// <summary>
        /// Replaces all period characters ('.') in the specified string with underscore characters ('_').
        /// </summary>
        /// <remarks>The method uses ordinal string comparison for replacement, ensuring that only
        /// period characters are replaced. The original string is not modified; a new string is returned if any
        /// replacements are made.</remarks>
        /// <param name="value">The input string to process. Can be null.</param>
        /// <returns>A new string with all period characters replaced by underscores if the input is not null; otherwise,
        /// null.</returns>
        public static string ReplacePeriodsWithUnderscores(string value)
        {
            // A null input returns null rather than throwing. For example, "a.b.c" becomes
            // "a_b_c".
            return value?.Replace(".", "_");
        }

        #endregion Methods
    }
}
