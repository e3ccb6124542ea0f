/*
 * Accessibility types, each written as its lowercase XmlEnum string; none is 0 and so the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Accessibility
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eAccType
    {
        [System.Xml.Serialization.XmlEnum("none")]
        none, 

        [System.Xml.Serialization.XmlEnum("text")]
        text, 
        
        [System.Xml.Serialization.XmlEnum("image")]
        image,

        [System.Xml.Serialization.XmlEnum("radio")]
        radio, 

        [System.Xml.Serialization.XmlEnum("checkbox")]
        checkbox, 

        [System.Xml.Serialization.XmlEnum("button")]
        button,

        [System.Xml.Serialization.XmlEnum("slider")]
        slider, 
        
        [System.Xml.Serialization.XmlEnum("dial")]
        dial, 
        
        [System.Xml.Serialization.XmlEnum("radiogroup")]
        radiogroup,

        [System.Xml.Serialization.XmlEnum("table")]
        table,

        [System.Xml.Serialization.XmlEnum("custom")]
        custom,

        /// <summary>
        /// From here the member names switch casing, but the serialised text comes from the XmlEnum
        /// strings, so renaming members leaves files unchanged while editing those strings would
        /// change them.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("repeat")]
        Repeat,

        [System.Xml.Serialization.XmlEnum("select")]
        Select,

        [System.Xml.Serialization.XmlEnum("children")]
        Children,

        [System.Xml.Serialization.XmlEnum("decorative")]
        Decorative,

        /// <summary>
        /// Written as "noninteracting" even though the member is named kNonInteracting.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("noninteracting")]
        kNonInteracting
    }

}
