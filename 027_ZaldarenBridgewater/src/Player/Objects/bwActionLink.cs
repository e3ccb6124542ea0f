/*
 * An action list that can be reached by id and title, serialized to XML as id and title attributes
 * plus an actions element.
 */
using Zaldaren.Bridgewater.Player.Actions;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public sealed class bwActionLink : bwInfiniteLifetimeMarshalByRefObject
	{
        public const string XML_NODE_NAME = "actionlink";

		private string m_strId = "";
		private string m_strTitle = "";
		private bwActionList m_lActions;

		public bwActionLink()
		{
			m_lActions = new bwActionList();
		}
		
		/// <summary>
		/// Does not chain to the parameterless constructor, so Actions stays null until AddAction
		/// creates it or the setter assigns one.
		/// </summary>
		public bwActionLink(string strId, string strTitle = "")
		{
			m_strId = strId;
			m_strTitle = strTitle;
		}

		public void AddAction(bwAction actAction)
		{
			if (m_lActions == null)
			{
				m_lActions = new bwActionList();
			}

			m_lActions.Add(actAction);
		}

		[System.Xml.Serialization.XmlAttribute("id")]
		public string Id
		{
			get { return m_strId; }
			set { m_strId = value; }
		}

		[System.Xml.Serialization.XmlAttribute("title")]
		public string Title
		{
			get { return m_strTitle; }
			set { m_strTitle = value; }
		}

		[System.Xml.Serialization.XmlElement("actions")]
		public bwActionList Actions
		{
			get { return m_lActions; }
			set { m_lActions = value; }
		}
	}
}
