/*
 * A bwTimeline that adds an id, written as an XML attribute, with an empty-string default when
 * built without one.
 */
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Objects;

using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Common
{
    public sealed class bwLanguageTimeline : bwTimeline
    {
        public const string XML_NODE_NAME = "timelines";

        public bwLanguageTimeline() : base() { }

        public bwLanguageTimeline(string id) : this()
        {
            Id = id;
        }


        /// <summary>
        /// Empty rather than null by default.
        /// </summary>
        [XmlAttribute("id")]
        public string Id { get; set; } = string.Empty;

    }
}
