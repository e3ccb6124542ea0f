using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Common
{
    /// <summary>
    /// eTinCanVersion.  This specifies the version of Tin Can to use.  Default is 0.9
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eTinCanVersion
    {
        /// <summary>
        /// Tin Can version 0.9
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "0.9")]
        v0_9, 

        /// <summary>
        /// Tin Can version 1.0
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "1.0")]
        v1_0
    }
}
