using Zaldaren.Text;
using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    /// <summary>
    /// Owner of translatable strings addressed by id. It checks and applies translations per
    /// language and keeps a source checksum.
    /// </summary>
    public interface ITranslatableStringParent
    {
        /// <summary>
        /// Checks if string should we translated
        /// </summary>
        /// <param name="id">Id of current string</param>
        /// <param name="language">Language that is being translator to</param>
        /// <returns>Boolean value</returns>
        bool ShouldBeTranslatedForLanguage(string id, ILanguage language, string sourceCheckSum);

        /// <summary>
        /// Calls translation for string.
        /// </summary>
        /// <param name="id">Id of propeterty being translated</param>
        /// <param name="propertyname">name of the property.</param>
        /// <param name="language">Language being translated to.</param>
        /// <param name="value">Value of the id</param>
        bool ApplyTranslation(string id, string propertyname, string value, ILanguage language = null, string sourceCheckSum = null);

        /// <summary>
        /// Sets one checksum on every language for the given id and property.
        /// </summary>
        void SetSourceCheckSumForAllLanguages(string id, string propertyName, string sourceCheckSum);
    }
}
