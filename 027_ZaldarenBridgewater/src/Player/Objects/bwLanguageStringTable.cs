using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// A language string table associated with a localized object, such as a slide, a quiz, object caption, etc.
    /// </summary>  
    public sealed class bwLanguageStringTable : bwInfiniteLifetimeMarshalByRefObject
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="bwLanguageStringTable"/> class.
        /// </summary>
        public bwLanguageStringTable()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="bwLanguageStringTable"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="strings">The strings.</param>
        public bwLanguageStringTable(string id, IList<bwLanguageString> strings)
        {
            // Id is assigned as given, so a null id replaces the empty-string default.
            Id = id;
            // The list is copied, so later changes to the caller's list do not reach this table; a
            // null argument throws here.
            Strings = new List<bwLanguageString>(strings);
        }        
        #endregion


        /// <summary>
        /// The XML node name
        /// </summary>
        public const string XML_NODE_NAME = "stringTable";

        /// <summary>
        /// The id for the manifest string table.
        /// </summary>
        public const string ManifestStringTableId = "manifest";

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the strings.
        /// </summary>
        /// <value>The strings.</value>
        [XmlArray("strings")]
        [XmlArrayItem(typeof(bwLanguageString), ElementName = "string")]
        [JsonSuppressKindField]
        public List<bwLanguageString> Strings { get; set; }

    }
}
