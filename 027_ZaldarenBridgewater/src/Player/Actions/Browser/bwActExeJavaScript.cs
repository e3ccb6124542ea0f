/*
 * Defines an "exe_javascript" action that carries only an id attribute. Equality and hashing both
 * go through that id.
 */
using System.Windows;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	public sealed class bwActExeJavaScript : bwAction
	{
		#region Constructor(s)

		public bwActExeJavaScript()
		{
		}

		public bwActExeJavaScript(
			string strId
			)
		{
			// The constructor stores the id directly; the parameterless one leaves it empty for
			// the serializer to fill.
			m_strId = strId;
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "exe_javascript";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// Id
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("id")]
		public string Id
		{
			get { return m_strId; }
			set { m_strId = value; }
		}

		#endregion

		#region Public Members

		private string m_strId = "";
		#endregion

		public override bool Equals(object obj)
		{
			var action = obj as bwActExeJavaScript;
			if (action == null)
				return false;

			// Ids are compared by string content, so two actions with the same id text are treated
			// as the same action.
			return (Id == action.Id);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
