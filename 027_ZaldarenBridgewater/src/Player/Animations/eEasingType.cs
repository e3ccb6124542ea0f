/*
 * Easing curves serialised by their XmlEnum strings; bounce is declared first, so it is 0 and the
 * default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Enumeration of constants for easingType.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eEasingType
    {
        [System.Xml.Serialization.XmlEnum("bounce")]
        bounce, 

        [System.Xml.Serialization.XmlEnum("circular")]
        circular, 

        [System.Xml.Serialization.XmlEnum("cubic")]
        cubic,
 
        /// <summary>
        /// The serialised text is "exponetial", spelled as in the attribute rather than as the
        /// member name; changing it changes what is written and read.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("exponetial")]
        exponential,

        [System.Xml.Serialization.XmlEnum("linear")]
        linear, 
        
        /// <summary>
        /// Likewise written as "quadradic", not the member name.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("quadradic")]
        quadratic, 
        
        [System.Xml.Serialization.XmlEnum("quartic")]
        quartic,

        [System.Xml.Serialization.XmlEnum("quintic")]
        quintic, 
        
        [System.Xml.Serialization.XmlEnum("sine")]
        sine,

        [System.Xml.Serialization.XmlEnum("back")]
        back,

        [System.Xml.Serialization.XmlEnum("elastic")]
        elastic,

        [System.Xml.Serialization.XmlEnum("square")]
        square,

        [System.Xml.Serialization.XmlEnum("ease")]
        ease
    }
}
