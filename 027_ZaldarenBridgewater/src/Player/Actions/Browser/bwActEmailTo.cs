/*
 * Defines an "emailto" action that holds one address attribute. Two of these actions are equal
 * when their addresses are the same string.
 */
using System.Windows;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	public sealed class bwActEmailTo : bwAction
	{
		#region Constructor(s)

		public bwActEmailTo(
			string address
			)
		{
			m_strEmailAddr = address;
		}

		public bwActEmailTo()
		{
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "emailto";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// Address 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("address")]
		public string Address
		{
			get { return m_strEmailAddr; }
			set { m_strEmailAddr = value; }
		}

		#endregion

		#region Public Members

		private string m_strEmailAddr = "";

		#endregion

		public override bool Equals(object obj)
		{
			var action = obj as bwActEmailTo;
			if (action == null)
				return false;

			// String == compares by content, so two separate instances with the same address text
			// count as equal.
			return (Address == action.Address);
		}

		public override int GetHashCode()
		{
			// The hash is taken from Address alone, which keeps it consistent with Equals, since
			// equal addresses give equal hashes.
			return Address.GetHashCode();
		}
	}
}
