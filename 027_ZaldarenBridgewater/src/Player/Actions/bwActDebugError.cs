/*
 * Holds one message string for an error action, read from and written to the message attribute by
 * the XML serializer. Two instances are equal when their messages match, and the hash comes from
 * the same string, so hashed collections agree with Equals.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Debug Error action
	/// </summary>
	public sealed class bwActDebugError : bwAction
	{
	#region XML NODE constants
		public const string XML_NODE_NAME = "debug_error";
	#endregion

		private string m_strMessage = "";

		public bwActDebugError()
		{
		}

		/// <param name="strMessage">The message to trace</param>
		public bwActDebugError(string strMessage)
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
			if (!(obj is bwActDebugError other))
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
