using System;
using System.Collections.Generic;
namespace Zaldaren.Globalization.HumanTranslationReview
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents a group of UI translation resources, including metadata and hierarchical relationships to child
    /// groups.
    /// </summary>
    /// <remarks>TranslationsUiGroup is typically used to organize UI translation resources into logical
    /// hierarchies for localization purposes. Each group can contain child groups, allowing for complex organizational
    /// structures. The class provides properties to control filtering, identification, and presentation of translation
    /// items within the translations hierarchy.</remarks>
    public record TranslationsUiGroup : TranslationsBase
    {
        #region Constructors

        /// <summary>
        /// A parameterless constructor for deserialization and for groups with no path. The path
        /// stays null, and PathList then returns null, so the JSON "Path" property is left out.
        /// </summary>
        public TranslationsUiGroup() : this((TranslationsPath)null)
        {
        }

        public TranslationsUiGroup(TranslationsPath Path) : base(Path)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Equality is limited to this exact type.
        /// </summary>
        protected override Type EqualityContract => typeof(TranslationsUiGroup);

        /// <summary>
        /// Mirrors TranslationsItemBase so that groups and items deconstruct the same way.
        /// </summary>
        public void Deconstruct(out TranslationsPath Path)
        {
            Path = this.Path;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the unique identifier for the translation group.
        /// </summary>
        public string Id { get; init; }

        /// <summary>
        /// Gets the display title associated with this instance.
        /// </summary>
        /// <remarks>The title is set externally and may be null if no title has been assigned. This
        /// property is typically used to identify the item in user interfaces or logs.</remarks>
        public string Title { get; init; }

        /// <summary>
        /// Gets a value indicating whether the item can be filtered only in the human review tool when viewing reports.
        /// </summary>
        public bool CanFilter { get; init; }

        /// <summary>
        /// Gets a value indicating whether the object is a template.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Template { get; init; }

        /// <summary>
        /// Gets the collection of child translation UI groups associated with this translations instance.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<TranslationsUiGroup> Children { get; init; }

        /// <summary>
        /// This setter can change it, unlike the constant "item" on items. The value marks the node
        /// as a group in the exported JSON.
        /// </summary>
        public string Type { get; set; } = "group";

        #endregion Properties
    }
}
