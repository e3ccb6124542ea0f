/*
 * Maps an error id to the slide and target window used for it, and is keyed by Id in keyed
 * collections. In XML all three values are attributes; in JSON the id is left out and the window
 * appears under the name window.
 */
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public sealed class bwError : bwInfiniteLifetimeMarshalByRefObject, IKeyedCollectionItem
	{
		public const string XML_NODE_NAME = "error";

		private string m_strId = "";
		private string m_strWindowId = "";
		private string m_strSlideId = "";

		public bwError()
		{
		}

		/// <summary>
		/// The slide id comes before the target window in this parameter list.
		/// </summary>
		public bwError(string strId, string strSlideId, string strTargetWindow)
		{
			m_strId = strId;
			m_strSlideId = strSlideId;
			m_strWindowId = strTargetWindow;
		}

		[System.Xml.Serialization.XmlAttribute("id")]
		[JsonIgnore]
		public string Id
		{
			get { return m_strId; }
			set { m_strId = value; }
		}

		[System.Xml.Serialization.XmlAttribute("window")]
		[JsonProperty(PropertyName = "window")]
		public string TargetWindow
		{
			get { return m_strWindowId; }
			set { m_strWindowId = value; }
		}

		[System.Xml.Serialization.XmlAttribute("slideid")]
		public string SlideId
		{
			get { return m_strSlideId; }
			set { m_strSlideId = value; }
		}
		
		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		string IKeyedCollectionItem.Key => Id;
	}
}
