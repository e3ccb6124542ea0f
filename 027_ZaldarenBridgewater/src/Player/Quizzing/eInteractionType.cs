/*
 * Lists twelve interaction kinds, from truefalse (0) to customcondition (11), each written under
 * its member name.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eInteractionType
    {
        [XmlEnum("truefalse")]
        truefalse,
        [XmlEnum("multiplechoice")]
        multiplechoice,
        [XmlEnum("multipleresponse")]
        multipleresponse,
        /// <summary>
        /// wordbank (3) and matching (4) share XML names with eDragDropStyle, whose members word
        /// and matching are 0 and 1, so their numbers differ.
        /// </summary>
        [XmlEnum("wordbank")]
        wordbank,
        [XmlEnum("matching")]
        matching,
        [XmlEnum("sequence")]
        sequence,
        [XmlEnum("fillin")]
        fillin,
        [XmlEnum("numeric")]
        numeric,
        [XmlEnum("hotspot")]
        hotspot,
        [XmlEnum("likert")]
        likert,
        [XmlEnum("essay")]
        essay,
        [XmlEnum("customcondition")]
        customcondition
	}
}
