using System;
using System.Collections.Generic;
namespace Zaldaren.Globalization.HumanTranslationReview
{
    using Zaldaren.Translation;

    /// <summary>
    /// Represents a collection of translations between a source language and a target
    /// language, including groups of items, UI structure, and translation memory report
    /// identifiers.
    /// </summary>
    /// <remarks>Use this type to manage localized content and UI mappings for applications that support
    /// multiple languages. The collections are read-only and are typically initialized at construction time.
    /// Instances of this type are suitable for serialization scenarios, such as exporting translation data for human
    /// review or integration with external translation memory tools.</remarks>
    public record Translations
    {
        #region Properties

        /// <summary>
        /// Gets the name of the source language for translation.
        /// </summary>
        public string SourceLocale { get; }

        /// <summary>
        /// Gets the name of the target language for translation operations.
        /// </summary>
        public string TargetLocale { get; }

        /// <summary>
        /// Gets the version number of the resource.
        /// </summary>
        public float Version { get; }

        /// <summary>
        /// Gets the version of the exporter that produced the data.
        /// </summary>
        public string ExporterVersion { get; }

        /// <summary>
        /// Gets the collection of child translation items contained in this translation.
        /// </summary>
        public IEnumerable<TranslationsItemBase> Children { get; }

        /// <summary>
        /// Gets the collection of translation UI groups composing the full translations structure.
        /// </summary>
        public IEnumerable<TranslationsUiGroup> UiGroups { get; }

        /// <summary>
        /// Gets the collection of Translation Memory (TM) identifiers associated with this translations instance.     
        /// </summary>
        /// <remarks>The Translation Memory IDs can be used to correlate this translations instance with
        /// reports in a TM tool, for exporting reports or writing reports.
        /// </remarks>
        public IEnumerable<string> TranslationMemoryReportIds { get; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Translations class, encapsulating the source and target languages, a
        /// collection of translation items, a set of UI groups, the exporter version, and an optional collection of
        /// translation memory report identifiers.
        /// </summary>
        /// <param name="source">The source language from which translations are being created. This parameter identifies the language of the original
        /// content and cannot be null.</param>
        /// <param name="target">The target language into which the content will be translated. Specifies the language of the translated output and
        /// cannot be null.</param>
        /// <param name="items">A collection of translation items representing the individual strings or messages to be translated. Can be empty if
        /// there are no items to translate.</param>
        /// <param name="uiGroups">A collection of UI groups that organize translation items for presentation or extraction purposes. Can be empty if
        /// group organization is not required.</param>
        /// <param name="exporterVersion">The version of the exporter tool used to generate or extract the translations. Used for tracking compatibility
        /// and troubleshooting.</param>
        /// <param name="translationMemoryReportIds">An optional collection of identifiers for reports from a Translation Memory (TM) tool. Specify one or
        /// more report IDs to include associated translation memory data; pass null to omit. The IDs can be used to import or export associated reports
        /// from the TM tool.
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown if source or target is null.</exception>
        public Translations(ILanguage source,
                            ILanguage target,
                            IEnumerable<TranslationsItemBase> items,
                            IEnumerable<TranslationsUiGroup> uiGroups,
                            string exporterVersion,
                            IEnumerable<string> translationMemoryReportIds)
        {
            // Only the language names are stored, not the ILanguage objects, so the serialized
            // output holds plain locale strings. The null check covers both a null language and a
            // null Name, and either one throws ArgumentNullException for source.
            SourceLocale = source?.Name ?? throw new ArgumentNullException(nameof(source));
            // Same rule for the target: a null target or a null target Name throws before any
            // other property is assigned.
            TargetLocale = target?.Name ?? throw new ArgumentNullException(nameof(target));
            // Items are kept as given, with no copy and no null check, so a lazy sequence is
            // enumerated again each time Children is read, for example during serialization.
            Children = items;
            // Version is fixed at 1 for every instance and no parameter sets it. It is separate
            // from ExporterVersion, which comes from the caller.
            Version = 1;
            // UI groups are stored by reference, like the items. A null value is kept as null, and
            // nothing checks that the groups match the items' UiGroups entries.
            UiGroups = uiGroups;
            ExporterVersion = exporterVersion;
            // May be null when no report ids are supplied. No default empty collection is put in
            // its place, so readers must handle null.
            TranslationMemoryReportIds = translationMemoryReportIds;
        }
        #endregion Constructors
    }
}
