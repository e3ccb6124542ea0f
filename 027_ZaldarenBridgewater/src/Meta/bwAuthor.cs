/*
 * Holds a movie author's name, email and website as three string attributes of an "author"
 * element, serialized through XmlSerializer.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Meta
{
	/// <summary>
	/// Author contains information about the person that authored this movie.
	/// </summary>
	// This class cannot be inherited
	public sealed class bwAuthor : bwInfiniteLifetimeMarshalByRefObject
	{
		#region Constructor(s)

		public bwAuthor()
		{
		}

		#endregion

		#region Constants

		/// <summary>
		/// Matches the element name bwProject gives its Author property.
		/// </summary>
		public const string XML_NODE_NAME = "author";

		#endregion

		#region Public Members

		private string m_strName  = "";
		/// <summary>
		/// Email and website are stored as plain strings with no format check, so whatever the XML
		/// holds is kept as is.
		/// </summary>
		private string m_strEmail = "";
		private string m_strWebsite = "";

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
		// Email
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("email")]
		public string Email
		{
			get { return m_strEmail; }
			set { m_strEmail = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Website
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("website")]
		public string Website
		{
			get { return m_strWebsite; }
			set { m_strWebsite = value; }
		}

		#endregion
	}
}
