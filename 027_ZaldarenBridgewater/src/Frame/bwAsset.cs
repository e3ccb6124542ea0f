/*
 * Holds a named asset's url, width and height and maps each value to an attribute of an "asset"
 * XML element, so XmlSerializer can read and write it. It can be built empty, which the serializer
 * needs, or fully filled in through the four-value constructor.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
	/// <summary>
	/// bwFrame Model: A named asset with its url and size.
	/// </summary>
	// This class cannot be inherited
	public sealed class bwAsset : bwInfiniteLifetimeMarshalByRefObject
	{
		#region Constructor(s)

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor. The strings then stay empty
		/// and both sizes stay 0 until attributes are read.
		/// </summary>
		public bwAsset()
		{
		}

		public bwAsset(
			string strName,
			string strUrl,
			int    nWidth,
			int    nHeight
			)
		{
			m_strName = strName;
			m_strUrl = strUrl;
			m_nWidth = nWidth;
			m_nHeight = nHeight;
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "asset";

		#endregion

		#region Public Members

		private int m_nWidth;
		private int m_nHeight;
		/// <summary>
		/// Strings start empty rather than null, so an unset asset is written as name="" and url=""
		/// instead of leaving the attributes out.
		/// </summary>
		private string m_strName = "";
		private string m_strUrl = "";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// Name
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("name")]
		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Url
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("url")]
		public string Url
		{
			get { return m_strUrl; }
			set { m_strUrl = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Width
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("width")]
		public int Width
		{
			get { return m_nWidth; }
			set { m_nWidth = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Height 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("height")]
		public int Height
		{
			get { return m_nHeight; }
			set { m_nHeight = value; }
		}

		#endregion
	}
}
