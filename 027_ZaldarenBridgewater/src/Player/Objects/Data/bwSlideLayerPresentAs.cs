/*
 * Says whether a slide layer shows as a layer or as a dialog; Layer, at 0, is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum bwSlideLayerPresentAs
    {
        [XmlEnum(Name = "layer")]
        Layer,
        [XmlEnum(Name = "dialog")]
        Dialog
    }
}
