using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    /// <summary>
    /// Per-project translation settings: remembered import and export file names, and the Word
    /// export options.
    /// </summary>
    public interface IGlobalizationProjectSettings
    {
        /// <summary>
        /// Gets or sets the last import file name.
        /// </summary>
        /// <value>
        /// The last import file name.
        /// </value>
        string LastImportFileName { get; set; }

        /// <summary>
        /// Gets or sets the last import translation file type.
        /// </summary>
        /// <value>
        /// The type of the last import translation file.
        /// </value>
        TranslationType LastImportTranslationType { get; set; }

        /// <summary>
        /// Gets or sets the name of the last word export file.
        /// </summary>
        /// <value>
        /// The name of the last word export file.
        /// </value>
        string LastWordExportFileName { get; set; }

        /// <summary>
        /// Gets or sets the last xliff export file name.
        /// </summary>
        /// <value>
        /// The last xliff export file name.
        /// </value>
        string LastXliffExportFileName { get; set; }

        /// <summary>
        /// Word export options: whether the original text column is included, and whether
        /// everything goes into one table.
        /// </summary>
        bool WordIncludeOriginalTextColumn { get; set; }

        bool WordExportSingleTable { get; set; }

        ILanguages Languages { get; }
    }
}
