/*
 * Carries a single message for a trace action, mapped to the message attribute for XML. Equality
 * ignores everything but Message, and GetHashCode hashes that same string, so equal instances hash
 * alike.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Debug Trace action
	/// </summary>
	public sealed class bwActDebugTrace : bwAction
	{
	#region XML NODE constants
		public const string XML_NODE_NAME = "debug_trace";
	#endregion

		private string m_strMessage = "";

		public bwActDebugTrace()
		{
		}

		/// <param name="strMessage">The message to trace</param>
		public bwActDebugTrace(string strMessage)
		{
			m_strMessage = strMessage;
		}

		/// <summary>The message to display</summary>
		[XmlAttribute("message")]
		public string Message
		{
			get { return m_strMessage; }
			set { m_strMessage = value; }
		}

		public override bool Equals(object obj)
		{
			if (!(obj is bwActDebugTrace other))
			{
				return false;
			}

			return Message == other.Message;
		}

		public override int GetHashCode()
		{
			return Message.GetHashCode();
		}
	}
}
