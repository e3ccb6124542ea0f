/*
 * Carries the allowed phone and tablet orientation lists, written to JSON as phone and tablet.
 * XmlIgnore overrides the XmlAttribute marks, so neither list reaches XML.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwOrientations : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "orientations";

        [XmlAttribute("phone")]
        [XmlIgnore]
        [JsonProperty(PropertyName = "phone")]
        public List<string> PhoneOrientations { get; set; }

        [XmlAttribute("tablet")]
        [XmlIgnore]
        [JsonProperty(PropertyName = "tablet")]
        public List<string> TabletOrientations { get; set; }

        /// <summary>
        /// Stores the list references as given without copying, so later changes to the caller's
        /// lists show up here.
        /// </summary>
        public bwOrientations(List<string> phoneOrientations, List<string> tabletOrientations)
        {
            PhoneOrientations = phoneOrientations;
            TabletOrientations = tabletOrientations;
        }
    }
}
