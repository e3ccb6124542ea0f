/*
 * One weighted entry in a scoring setup, holding a score type, a reference string, a weight, an
 * optional maximum value and a must-pass flag, all serialized as XML attributes.
 */
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{

	public sealed class bwScoreRef : bwInfiniteLifetimeMarshalByRefObject
	{
		public const string XML_NODE_NAME = "scoreref";

		private eScoreType m_eType;
		private string m_strRef = "";
		/// <summary>
		/// Weight is 1 when the parameterless constructor is used, so it keeps that value during
		/// deserialization when no weight attribute is present.
		/// </summary>
		private int m_nWeight = 1;
		private int m_nMaxValue = 0;
		private bool m_bMustPass;

		public bwScoreRef()
		{
		}

		/// <summary>
		/// MustPass is not a parameter here and stays false unless it is set afterwards.
		/// </summary>
		public bwScoreRef(eScoreType eType, string strRef, int nWeight, int nMaxValue = 0)
		{
			m_eType = eType;
			m_strRef = strRef;
			m_nWeight = nWeight;
			m_nMaxValue = nMaxValue;
		}

		[System.Xml.Serialization.XmlAttribute("type")]
		public eScoreType Type
		{
			get { return m_eType; }
			set { m_eType = value; }
		}

		[System.Xml.Serialization.XmlAttribute("ref")]
		[JsonProperty(PropertyName = "ref")]
		public string Reference
		{
			get { return m_strRef; }
			set { m_strRef = value; }
		}

		[System.Xml.Serialization.XmlAttribute("weight")]
		public int Weight
		{
			get { return m_nWeight; }
			set { m_nWeight = value; }
		}

		[System.Xml.Serialization.XmlAttribute("maxvalue")]
		[JsonProperty(PropertyName = "maxvalue")]
		public int MaxValue
		{
			get { return m_nMaxValue; }
			set { m_nMaxValue = value; }
		}

		[System.Xml.Serialization.XmlAttribute("mustpass")]
		[JsonProperty(PropertyName = "mustpass")]
		public bool MustPass
		{
			get { return m_bMustPass; }
			set { m_bMustPass = value; }
		}
	}
}
