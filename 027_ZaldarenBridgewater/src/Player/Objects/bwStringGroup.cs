using Zaldaren.Bridgewater.Common;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// A simple class used to encapsulate a group of strings. This is mainly useful for strings grouped by a list, quest, etc..
    /// </summary>
    public sealed class bwStringGroup : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The string group XML node name
        /// </summary>
        public const string XML_NODE_NAME = "group";

        /// <summary>
        /// Default constructor
        /// </summary>
        public bwStringGroup()
        {
            // initalize our strings
            m_lStrings = new List<bwString>();
        }

        /// <summary>
        /// Constructor with the groups ID
        /// </summary>
        /// <param name="strId">The string ID</param>
        public bwStringGroup(string strId) : this()
        {
            // Chaining to this() means Strings is never null after construction, even when only an
            // id is given.
            m_strId = strId;
        }

        /// <summary>
        /// The group id
        /// </summary>
        [XmlAttribute("id")]
        public string Id
        {
            // Serialized only as the "id" XML attribute; it defaults to the empty string.
            get { return m_strId; }
            set { m_strId = value; }
        }

        /// <summary>
        /// The strings our in this group
        /// </summary>
        [XmlArray("strings")]
        [XmlArrayItem(typeof(bwString), ElementName = "string")]
        public List<bwString> Strings
        {
            // The setter accepts null, so the list is only guaranteed after construction, not
            // after assignment.
            get { return m_lStrings; }
            set { m_lStrings = value; }
        }

        // stores the strings
        private List<bwString> m_lStrings;

        // store the object Id
        private string m_strId = "";
    }
}
