/*
 * Describes a named timer with a duration and the timer-complete events attached to it. It is
 * serialized as a timer element with id and duration attributes and an events element holding one
 * timercomplete element per event.
 */
using Zaldaren.Bridgewater.Player.Events;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public sealed class bwTimer : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "timer";

        /// <summary>
        /// Creating the event list here lets AddTimerEvent work on a new instance, though the
        /// Events setter can still replace the whole list.
        /// </summary>
        public bwTimer()
        {
            m_lTimerEvents = new List<bwEvtTimerComplete>();
        }

        public bwTimer(string strId, int nDuration) : this()
        {
            m_strId = strId;
            m_nDuration = nDuration;
        }

        public void AddTimerEvent(bwEvtTimerComplete evt)
        {
            m_lTimerEvents.Add(evt);
        }


        [XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        [XmlAttribute("duration")]
        public int Duration
        {
            get { return m_nDuration; }
            set { m_nDuration = value; }
        }

        [XmlArray("events")]
        [XmlArrayItem(typeof(bwEvtTimerComplete), ElementName = "timercomplete")]
        public List<bwEvtTimerComplete> Events
        {
            get { return m_lTimerEvents; }
            set { m_lTimerEvents = value; }
        }

        string m_strId = "";
        int m_nDuration;
        List<bwEvtTimerComplete> m_lTimerEvents;
    }
}
