/*
 * Action record targeting one timer by a string Id, serialized under pausetimer with the id as an
 * XML attribute.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timers
{
    public sealed class bwActPauseTimer : bwAction
    {
        public const string XML_NODE_NAME = ("pausetimer");

        string m_strId = "";

        public bwActPauseTimer() { } // for serializer

        /// <summary>
        /// Stores strId as given; a null argument replaces the empty default.
        /// </summary>
        public bwActPauseTimer(string strId)
        {
            m_strId = strId;
        }

        [XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        public override bool Equals(object obj)
        {
            if (obj is bwActPauseTimer oOther)
            {
                return ((Id == oOther.Id));
            }
            return false;
        }

        /// <summary>
        /// The hash is Id's string hash, which matches the Id-only Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
