/*
 * Background audio commands written as "play", "pause" or "stop"; Play is 0, so an unset command
 * reads as Play.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Media
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eBackgroundAudioCommand
    { 
        [System.Xml.Serialization.XmlEnum("play")]
        Play, 

        [System.Xml.Serialization.XmlEnum("pause")]
        Pause, 

        [System.Xml.Serialization.XmlEnum("stop")]
        Stop
    }
}
