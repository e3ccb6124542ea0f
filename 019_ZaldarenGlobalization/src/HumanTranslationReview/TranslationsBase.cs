using System.Collections.Generic;
namespace Zaldaren.Globalization.HumanTranslationReview
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents a base class for translation data, providing access to localization metadata and translation content.
    /// </summary>
    /// <param name="Path">The path to the translation resource file.</param>
    public abstract record TranslationsBase(TranslationsPath Path)
    {
        #region Properties

        /// <summary>
        /// Gets or sets the path information used to locate and resolve file or directory locations within the
        /// application context.
        /// </summary>
        [JsonIgnore]
        public TranslationsPath Path { get; init; } = Path;

        /// <summary>
        /// Gets the collection of path elements that make up the full path of this base.
        /// </summary>
        /// <remarks>Each element of type <see cref="string"/> in the returned list represents a path
        /// element of this base.</remarks>
        [JsonProperty("Path", NullValueHandling = NullValueHandling.Ignore)]
        public IReadOnlyList<string> PathList => Path?.PathList;

        /// <summary>
        /// Gets information about the current media object, including metadata such as type, timing, and source.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TranslationMetaData Meta { get; init; }

        #endregion Properties
    }
}
