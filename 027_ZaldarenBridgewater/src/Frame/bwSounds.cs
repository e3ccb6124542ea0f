/*
 * A list of sounds with an on/off flag, serialised as a "sounds" element whose sound children
 * appear directly, without a wrapper element.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwSounds : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "sounds";

        private List<bwSound> m_lSounds;
        private bool m_bEnabled = true;


        public bwSounds()
            : base()
        {
            m_lSounds = new List<bwSound>();
        }

        /// <summary>
        /// Wraps the id and URL in a bwSound; neither overload checks for duplicate ids.
        /// </summary>
        public void AddSound(string strId, string strUrl)
        {
            AddSound(new bwSound(strId, strUrl));
        }
        public void AddSound(bwSound oSound)
        {
            // Relies on the list built in the constructor; setting Sounds to null makes this
            // throw.
            m_lSounds.Add(oSound);
        }

        [System.Xml.Serialization.XmlAttribute("enabled")]
        public bool Enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        [System.Xml.Serialization.XmlElement(typeof(bwSound), ElementName = "sound")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "sound")]
        public List<bwSound> Sounds
        {
            get { return m_lSounds; }
            set { m_lSounds = value; }
        }
    }
}
