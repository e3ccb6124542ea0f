/*
 * Action record for resettimer holding a single timer Id, set either by the constructor or by
 * XmlSerializer through the Id property.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timers
{
    public sealed class bwActResetTimer : bwAction
    {
        public const string XML_NODE_NAME = ("resettimer");

        string m_strId = "";

        public bwActResetTimer() { } // for serializer

        public bwActResetTimer(string strId)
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
        /// Equality and hashing use Id alone, so two resets of the same timer count as duplicates.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is bwActResetTimer oOther)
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
