/*
 * Carries the default language and an ordered list of language entries. They are written as a
 * localization element with a default attribute and a languages array of language elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwLocalizationData : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "localization";

        [XmlAttribute("default")]
        public string Default { get; set; }

        [XmlArray("languages")]
        [XmlArrayItem(typeof(bwLanguageData), ElementName = "language")]
        public List<bwLanguageData> Languages { get; set; } = new List<bwLanguageData>();

        public bwLocalizationData()
        {
        }

        /// <summary>
        /// Copies the given entries into the list the initializer already created. A null argument
        /// makes List.AddRange throw ArgumentNullException.
        /// </summary>
        public bwLocalizationData(IList<bwLanguageData> languages)
        {
            Languages.AddRange(languages);
        }
    }
}
