/*
 * Serializable action record that names a timer by a string Id, written as the XML attribute id.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timers
{
    public sealed class bwActHideTimer : bwAction
    {
        public const string XML_NODE_NAME = ("hidetimer");

        /// <summary>
        /// Defaults to empty, so an instance built by the serializer without an id attribute can
        /// still hash and compare.
        /// </summary>
        string m_strId = "";

        public bwActHideTimer() { } // for serializer

        public bwActHideTimer(string strId)
        {
            m_strId = strId;
        }

        [XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        /// <summary>
        /// Compares Id with ordinal string ==, so "T1" and "t1" count as different timers.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is bwActHideTimer oOther)
            {
                return ((Id == oOther.Id));
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
