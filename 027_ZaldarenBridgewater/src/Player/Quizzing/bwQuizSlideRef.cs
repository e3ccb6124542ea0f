/*
 * Two small serializable quiz types: a reference to a slide by its id, and a response definition
 * that holds an action list.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
	public sealed class bwQuizSlideRef : bwInfiniteLifetimeMarshalByRefObject
	{
		public const string XML_NODE_NAME = "slideref";

		private string m_strSlideId;

		public bwQuizSlideRef() { }
		public bwQuizSlideRef(string strSlideId)
		{
			m_strSlideId = strSlideId;
		}
		
		[System.Xml.Serialization.XmlAttribute("id")]
		[JsonProperty(PropertyName = "id")]
		public string SlideId
		{
			get { return m_strSlideId; }
			set { m_strSlideId = value; }
		}
	}

	/// <summary>
	/// The list is null until the first AddAction, so a definition with no actions writes no
	/// actions element unless the setter assigns one.
	/// </summary>
	public sealed class bwResponseDefinition : bwInfiniteLifetimeMarshalByRefObject
	{
		public const string XML_NODE_NAME = "response_definition";

		private bwActionList m_lActions;

		public void AddAction(bwAction actAction)
		{
			if (m_lActions == null)
			{
				m_lActions = new bwActionList();
			}

			m_lActions.Add(actAction);
		}

		[System.Xml.Serialization.XmlElement("actions")]
		public bwActionList Actions
		{
			get { return m_lActions; }
			set { m_lActions = value; }
		}
	}
}
