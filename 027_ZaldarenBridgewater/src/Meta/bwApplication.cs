/*
 * Records the name, version and XML version of the application that produced a movie, as three
 * string attributes of an "application" element read and written through XmlSerializer.
 */
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Meta
{
	/// <summary>
	/// Information about the Application that generated this movie.
	/// </summary>
	// This class cannot be inherited
	public sealed class bwApplication : bwInfiniteLifetimeMarshalByRefObject
	{
		#region Constructor(s)

		public bwApplication()
		{
		}

		#endregion

		#region Constants

		/// <summary>
		/// Matches the element name bwProject gives its Application property, so code that looks
		/// the node up by this constant finds the same element.
		/// </summary>
		public const string XML_NODE_NAME = "application";

		#endregion

		#region Public Members

		private string m_strName  = "";
		private string m_strVersion = "";
		/// <summary>
		/// XMLVersion is kept as free text and never parsed here, so any string survives a round
		/// trip unchanged.
		/// </summary>
		private string m_strXMLVersion = "";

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
		// Version
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("version")]
		public string Version
		{
			get { return m_strVersion; }
			set { m_strVersion = value; }
		}

		//////////////////////////////////////////////////////////////////
		// XMLVersion 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("xmlversion")]
		public string XMLVersion
		{
			get { return m_strXMLVersion; }
			set { m_strXMLVersion = value; }
		}

		#endregion
	}
}
