/*
 * A choice with editable text, a read-only plain-text form, plain text for a given language and a
 * flag for shuffling.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// A choice in a Decision Panel.
    /// </summary>
    public interface IChoice
    {
        #region Properties

        string Text { get; set; }
        string PlainText { get; }
        /// <summary>
        /// Controls whether this choice is included when choices are shuffled.
        /// </summary>
        bool IncludeInShuffle { get; set; }

        string GetPlainTextForLanguage(Zaldaren.Translation.ILanguage language);
        #endregion
    }
}
