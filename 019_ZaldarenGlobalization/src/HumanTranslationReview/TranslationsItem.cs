using System;
using System.Collections.Generic;
namespace Zaldaren.Globalization.HumanTranslationReview
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Represents an item containing both source and target language content for localization.
    /// </summary>
    /// <typeparam name="T">The type of the source and target content.</typeparam>
    public record TranslationsItem<T> : TranslationsItemBase
    {
        #region Override Properties

        /// <summary>
        /// Gets the type of text associated with this translations item.
        /// </summary>
        public override TranslationsTextType TextType
        {
            get
            {
                // The text type depends on the runtime type of Source, not on T. A
                // TranslationsItem<object> that holds a string still reports Text.
                switch (Source)
                {
                    // JObject content is treated as structured player text rather than plain text.
                    case JObject:
                        return TranslationsTextType.PlayerJson;

                    case string:
                        return TranslationsTextType.Text;

                    // A null Source, or any other type, falls through to Unknown, because a type
                    // pattern never matches null.
                    default:
                        return TranslationsTextType.Unknown;
                }
            }
        }

        #endregion Override Properties

        #region Override Properties

        /// <summary>
        /// Gets the source content.
        /// </summary>
        public T Source { get; init; }

        /// <summary>
        /// Gets the target content.
        /// </summary>
        public T Target { get; init; }

        /// <summary>
        /// Gets or sets the list of UI groups associated with this item.
        /// </summary>
        public List<string> UiGroups { get; set; }

        /// <summary>
        /// Gets the segment ID (if available).
        /// </summary>
        public string SegmentId { get; init; }

        /// <summary>
        /// Equality compares this exact closed generic type, so items with different T are never
        /// equal even when their values match.
        /// </summary>
        protected override Type EqualityContract => typeof(TranslationsItem<T>);

        #endregion Override Properties

        /// <summary>
        /// Initializes a new instance of the TranslationsItem class using the specified translation path.
        /// </summary>
        /// <param name="translationsPath">The path to the translation file used to load translation data for this item.</param>
        /// <exception cref="ArgumentNullException">Thrown if <c>translationsPath</c> is null.</exception>
        public TranslationsItem(TranslationsPath translationsPath) : base(translationsPath)
        {
            // The base record accepts a null path, as TranslationsUiGroup shows, so items enforce
            // a non-null path here. The base has already stored the value by the time this check
            // runs.
            if (translationsPath == null)
            {
                throw new ArgumentNullException(nameof(translationsPath));
            }
        }
    }
}
