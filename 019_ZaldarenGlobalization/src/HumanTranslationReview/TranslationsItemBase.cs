using System;
namespace Zaldaren.Globalization.HumanTranslationReview
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents a base type for individual translation items, providing common properties and behavior for all
    /// translation item classes.
    /// </summary>
    /// <remarks>Derived classes can extend this type to add specialized properties or metadata to translation
    /// items. This type is typically used as a base for managing collections of translation resources, enabling
    /// consistent access and manipulation across different kinds of items. The JsonIgnore attribute should be used on
    /// properties that should not be serialized.</remarks>
    public abstract record TranslationsItemBase : TranslationsBase
    {
        #region Constructors

        /// <summary>
        /// Derived records must pass a path through this constructor. The base record allows null,
        /// and each subtype decides whether to reject it.
        /// </summary>
        protected TranslationsItemBase(TranslationsPath Path) : base(Path)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the type of text for the item.
        /// </summary>
        public abstract TranslationsTextType TextType { get; }

        /// <summary>
        /// Gets the live preview data associated with this item.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public LivePreviewData LivePreviewData { get; init; }

        /// <summary>
        /// Always returns the string “item”.
        /// </summary>
        public string Type => "item";

        #endregion Properties

        #region Methods

        /// <summary>
        /// Keeps equality within this abstract type; concrete items override it again with their
        /// own type.
        /// </summary>
        protected override Type EqualityContract => typeof(TranslationsItemBase);

        /// <summary>
        /// Lets a pattern or deconstruction pull out the path alone, for example var (path) = item.
        /// </summary>
        public void Deconstruct(out TranslationsPath Path)
        {
            Path = this.Path;
        }

        #endregion Methods
    }
}
