/*
 * Action that raises a custom slide event identified by the id attribute; two instances count as
 * equal when their event ids match.
 */
#region namespace
using System.Xml.Serialization;
#endregion namespace

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Summary description for bwActTriggerCustomSlideEvent.
	/// </summary>
	public sealed class bwActTriggerCustomSlideEvent : bwAction
	{
		public const string XML_NODE_NAME = "trigger_custom_slide_event"; 

		private string m_strEventId = "";
		
		public bwActTriggerCustomSlideEvent()
		{
		}

		public bwActTriggerCustomSlideEvent(string strEventId)
		{
			m_strEventId = strEventId;
		}

		[XmlAttribute("id")]
		public string EventId
		{
			get { return m_strEventId; }
			set { m_strEventId = value; }
		}

		/// <summary>
		/// String == compares EventId ordinally, and GetHashCode is computed from the same field,
		/// so equal instances hash alike.
		/// </summary>
		public override bool Equals(object obj)
		{
			bwActTriggerCustomSlideEvent rs = obj as bwActTriggerCustomSlideEvent;
			return (rs != null && this.EventId == rs.EventId);
		}

	    public override int GetHashCode()
	    {
	        return EventId.GetHashCode();
	    }
	}
}
