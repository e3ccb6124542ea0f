/*
 * Navigation action carrying only a start slide id, written as startslideid in both XML and JSON.
 * It does not override Equals or GetHashCode.
 */
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;


namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Summary description for bwActResetPlayer.
    /// </summary>
	public sealed class bwActResetPlayer : bwActNavigation
	{
        public const string XML_NODE_NAME = "reset_player";
        /// <summary>
        /// Starts empty when no startslideid attribute is present.
        /// </summary>
        private string m_strStartSlideId = "";

        public bwActResetPlayer()
            : base()
		{
		}

        [XmlAttribute("startslideid")]
        [JsonProperty(PropertyName = "startslideid")]
        public string StartSlideId
        {
            get { return m_strStartSlideId; }
            set { m_strStartSlideId = value; }
        }

	}
}
