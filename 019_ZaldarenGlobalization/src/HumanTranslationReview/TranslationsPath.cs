using System;
using System.Linq;
using System.Collections.Generic;
namespace Zaldaren.Globalization.HumanTranslationReview
{
    /// <summary>
    /// Represents a hierarchical path to a translatable resource within the localization structure, including the object
    /// type, parent context, unique identifier, and optional property name.
    /// </summary>
    /// <remarks>Use this class to construct or parse paths that uniquely identify translations for objects in
    /// localization workflows. The path can be represented as a string for use in translation files or as a list of
    /// strings for programmatic manipulation. Properties are settable, allowing for flexible updates as needed during
    /// translation processing.</remarks>
    public record TranslationsPath
    {
        #region Constructors

        /// <summary>
        /// A deserializer uses this to create an empty path and then fill it through the public
        /// setters.
        /// </summary>
        public TranslationsPath()
        {
            // required for json deserialization
        }

        public TranslationsPath(IReadOnlyList<string> path)
        {
            // A path needs the type, context id and id. Any element after the fourth is ignored. A
            // null list throws NullReferenceException instead of ArgumentException.
            if (path.Count < 3)
            {
                throw new ArgumentException("Path must have at least 3 elements");
            }

            // Reverses the camelCase form by upper-casing the first letter, so "slide" parses as
            // "Slide". An empty first element throws IndexOutOfRangeException, and an unknown name
            // throws ArgumentException from Enum.Parse.
            PlayerObjectType = (PlayerObjectType)Enum.Parse(typeof(PlayerObjectType), char.ToUpper(path[0][0]) + path[0].Substring(1));
            JumpToContextId = path[1];
            Id = path[2];

            if (path.Count > 3)
            {
                // PropertyName stays null for a three-element path, and PathList and ToString then
                // leave it out.
                PropertyName = path[3];
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the type of player object associated with this instance.
        /// </summary>
        public PlayerObjectType PlayerObjectType { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier used to locate and jump to a specific context within the application.
        /// </summary>
        public string JumpToContextId { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the object represented by this instance.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the property associated with this instance.
        /// </summary>
        public string PropertyName { get; set; }

        #endregion Properties

        #region Properties

        /// <summary>
        /// Gets the list of path elements that represent the hierarchical location of the current item.
        /// </summary>
        public IReadOnlyList<string> PathList
        {
            // A new list is built on every read, so changes to the returned list never reach this
            // path.
            get
            {
                List<string> items = new()
                {
                    PlayerObjectType.ToCamelCaseString(),
                    JumpToContextId,
                    Id
                };

                // Only null is left out. An empty PropertyName is still added as an empty fourth
                // element.
                if (PropertyName != null)
                {
                    items.Add(PropertyName);
                }

                // Round trip: constructing from this list restores the same values, provided the
                // enum names can be parsed back from camelCase.
                return items;
            }
        }

        /// <summary>
        /// Gets the unique identifier for the translation path, constructed by joining all non-empty values from the
        /// path list (excluding the object type) using a period ('.').
        /// </summary>
        public string PathTranslationId => string.Join(".", PathList
            .Skip(1)
            .Where(value => !string.IsNullOrEmpty(value)));

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns a string that represents the current object, including its type, context identifier, item
        /// identifier, and optional property name.
        /// </summary>
        /// <returns>A string in the format "PlayerObjectType.JumpToContextId.Id" or
        /// "PlayerObjectType.JumpToContextId.Id.PropertyName", where PlayerObjectType is the object’s type, JumpToContextId
        /// is the context identifier, Id is the item identifier, and PropertyName is included if it is set.</returns>
        public override string ToString()
        {
            // Uses the enum name as written (for example "Slide"), not the camelCase form in
            // PathList, so this string differs from a joined PathList.
            if (PropertyName == null)
            {
                return $"{PlayerObjectType}.{JumpToContextId}.{Id}";
            }

            return $"{PlayerObjectType}.{JumpToContextId}.{Id}.{PropertyName}";
        }

        #endregion Methods
    }

    /// <summary>
    /// Provides constant values for common property names used in translations and related data structures.
    /// </summary>
    /// <remarks>This static class centralizes property name strings to help ensure consistency and reduce
    /// errors when referencing standard fields in translation and localization scenarios. The constants are intended
    /// for use in conjunction with APIs or data definitions that require property names as string literals.</remarks>
    public static class TranslationsPathPropertyNames
    {
        #region Constants

        //Media
        public const string Name = nameof(Name);
        public const string AltText = nameof(AltText);

        //Notes
        public const string Note = nameof(Note);

        public const string Title = nameof(Title);
        public const string Description = nameof(Description);

        //Resources
        public const string Link = nameof(Link);

        //Glossary
        public const string Term = nameof(Term);
        public const string Definition = nameof(Definition);

        #endregion Constants

        #region Methods

        public static string GetAltTextProperty(string suffix)
        {
            // For example, suffix "en" gives "AltText_en".
            return $"{AltText}_{suffix}";
        }

        public static string GetMediaDescriptionProperty(string suffix)
        {
            // For example, suffix "en" gives "MediaDescription_en". The prefix is written
            // literally because no constant exists for it.
            return $"MediaDescription_{suffix}";
        }

        #endregion Methods
    }
}
