using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Object
{
    /// <summary>
    /// Enumeration of operators for Variable actions.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eVarOperator
    {
        /// <summary>
        /// Add operator.
        /// </summary> 
        [System.Xml.Serialization.XmlEnum("add")]
        add,

        /// <summary>
        /// Subtract operator.
        /// </summary> 
        [System.Xml.Serialization.XmlEnum("sub")]
        subtract,

        /// <summary>
        /// Multiply operator.
        /// </summary> 
        [System.Xml.Serialization.XmlEnum("mult")]
        multiply,

        /// <summary>
        /// Divide operator.
        /// </summary> 
        [System.Xml.Serialization.XmlEnum("div")]
        divide,

        /// <summary>
        /// This operator sets the value of one variable to the value of another.
        /// </summary> 
        [System.Xml.Serialization.XmlEnum("set")]
        assign,

        /// <summary>
        /// Toggles between true and false. A value of 0 evaluates to true. Any other value evaluates to false.
        /// </summary> 
        [System.Xml.Serialization.XmlEnum("toggle")]
        toggle
    }
}
