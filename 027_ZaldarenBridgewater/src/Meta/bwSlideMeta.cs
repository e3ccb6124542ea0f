/*
 * Holds the wording the player uses for slides, such as the singular and plural moniker and a
 * slide count description, plus a viewslides number. All four values are attributes of a
 * "slidemeta" element that is nested inside the project.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Meta
{
	/// <summary>
	/// A supplemental tag to meta that controls phrasing for the application.
	/// </summary>
	public sealed class bwSlideMeta : bwInfiniteLifetimeMarshalByRefObject
	{
		#region Constructor(s)

		public bwSlideMeta()
		{
		}

		#endregion

		#region Constants

		/// <summary>
		/// Matches the element name bwProject gives its SlideMeta property.
		/// </summary>
		public const string XML_NODE_NAME = "slidemeta";

		#endregion

		#region Public Members

		/// <summary>
		/// ViewSlides is a uint, so a negative value such as "-1" in the XML fails to deserialize
		/// instead of being stored.
		/// </summary>
		private uint m_nViewSlides;

		/// <summary>
		/// The moniker strings start empty, so an unset slidemeta writes moniker="" and
		/// monikerplural="" rather than omitting them.
		/// </summary>
		private string m_strMoniker = "";
		private string m_strMonikerPlural = "";
		private string m_strSlideCountDescription = "";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// Moniker
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("moniker")]
		public string Moniker
		{
			get { return m_strMoniker; }
			set { m_strMoniker = value; }
		}

		//////////////////////////////////////////////////////////////////
		// MonikerPlural
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("monikerplural")]
		public string MonikerPlural
		{
			get { return m_strMonikerPlural; }
			set { m_strMonikerPlural = value; }
		}

		//////////////////////////////////////////////////////////////////
		// ViewSlides
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("viewslides")]
		public uint ViewSlides
		{
			get { return m_nViewSlides; }
			set { m_nViewSlides = value; }
		}

		//////////////////////////////////////////////////////////////////
		// SlideCountDescription 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("slidecountdescription")]
		public string SlideCountDescription
		{
			get { return m_strSlideCountDescription; }
			set { m_strSlideCountDescription = value; }
		}

		#endregion
	}
}
