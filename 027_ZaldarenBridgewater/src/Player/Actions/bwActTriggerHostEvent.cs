/*
 * Action that raises a host event named by the eventname attribute; two instances are equal when
 * they share both runtime type and event name.
 */
#region namespace
using System;
using System.Xml.Serialization;
#endregion namespace

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Summary description for bwActTriggerHostEvent.
	/// </summary>
	public sealed class bwActTriggerHostEvent : bwAction
	{
		public const string XML_NODE_NAME = "trigger_host_event"; 

		private string m_strEventName = "";
		
		public bwActTriggerHostEvent()
		{
		}

		public bwActTriggerHostEvent(string strEventName)
		{
			m_strEventName = strEventName;
		}

		public override bool Equals(object obj)
		{
			// base.Equals requires the exact same runtime type, so the cast only runs on another
			// bwActTriggerHostEvent. Names are then compared case-sensitively.
			return base.Equals(obj) && ((bwActTriggerHostEvent) obj).EventName.Equals(EventName, StringComparison.Ordinal);
		}

	    public override int GetHashCode()
	    {
	         return GetType().GetHashCode() + EventName.GetHashCode();
	    }

	    [XmlAttribute("eventname")]
		public string EventName
		{
			get { return m_strEventName; }
			set { m_strEventName = value; }
		}

	}
}
