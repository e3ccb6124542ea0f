/*
 * Binds a <sound> element to an id and a url, both taken from attributes.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [XmlRoot("sound")]
    [System.Serializable]
    public sealed class PlayerFrameSound : IPlayerFrameSound
    {
        [XmlAttribute("id")]
        public string Id 
        {
            get;
            set;
        }
        [XmlAttribute("url")]
        public string Url 
        { 
            get; 
            set;
        }
    }
}
