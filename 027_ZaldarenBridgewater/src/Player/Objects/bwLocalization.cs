using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// Holds the languages a course can be shown in and which of them is the default; both
    /// serialize to XML.
    /// </summary>
    public sealed class bwLocalization : bwInfiniteLifetimeMarshalByRefObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="bwLocalization"/> class.
        /// </summary>
        public bwLocalization()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="bwLocalization"/> class.
        /// </summary>
        /// <param name="languages">The languages.</param>
        public bwLocalization(IList<bwLanguage> languages)
        {
            // Languages is already initialized by its property initializer, so the given languages
            // are appended to an empty list; a null argument throws.
            Languages.AddRange(languages);
        }

        #endregion

        /// <summary>
        /// Gets or sets the default language.
        /// </summary>
        /// <value>The default language.</value>
        [XmlAttribute("default")]
        public string Default { get; set; }

        /// <summary>
        /// Gets or sets the languages.
        /// </summary>
        /// <value>The languages.</value>
        [XmlArray("languages")]
        [XmlArrayItem(typeof(bwLanguage), ElementName = "language")]
        public List<bwLanguage> Languages { get; set; } = new List<bwLanguage>();
    }
}
