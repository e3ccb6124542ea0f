using Zaldaren.Bridgewater.Common;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// A simple class used to store slide layer references. Used solely for serialization and deserialization purposes
    /// </summary>
    public sealed class bwSlideLayerRef : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The slide Ref XML node name
        /// </summary>
        public const string XML_NODE_NAME = "layerref";

        /// <summary>
        /// Default constructor
        /// </summary>
        public bwSlideLayerRef()
        {
        }

        /// <summary>
        /// Constructor with the string reference ID
        /// </summary>
        /// <param name="strId">The string ID</param>
        public bwSlideLayerRef(string strId)
        {
            // A null id is stored as given; only the default constructor gives the empty string.
            m_strId = strId;
        }

        /// <summary>
        /// The string id
        /// </summary>
        [XmlAttribute("id")]
        public string Id
        {
            // Serialized only as the "id" XML attribute; this class has no JSON attributes.
            get { return m_strId; }
            set { m_strId = value; }
        }

        // store the object Id
        private string m_strId = "";
    }
}
