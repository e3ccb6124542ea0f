/*
 * Describes a movie's project. Scalar settings become attributes of the "project" element, while
 * the description, keywords, slide wording, author and application become child elements. The
 * constructor builds the three child objects up front, so a project serialized without ever being
 * filled in still writes empty author, application and slidemeta elements rather than leaving them
 * out. Four launch settings are marked XmlIgnore, so they exist only in memory and never reach the
 * XML. HTML5Data also carries a JSON name, so it serializes as "html5data" through
 * Newtonsoft.Json. The other properties keep their property names in JSON.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Meta
{
	/// <summary>
	/// Information about the project.
	/// </summary>
	// This class cannot be inherited
	public sealed class bwProject : bwInfiniteLifetimeMarshalByRefObject
	{
		#region Constructor(s)

		public bwProject()
		{
			// These three objects are created here, so callers can set Author.Name and similar
			// values without a null check. Deserialization swaps in new instances when the
			// matching elements are present.
			m_oAuthor      = new bwAuthor();
			m_oApplication = new bwApplication();
			m_oSlideMeta = new bwSlideMeta();
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "project";

		#endregion

		#region Public Members

		/// <summary>
		/// Plain ints default to 0 and are always written as attributes, so "0" in the XML and a
		/// missing attribute read back the same.
		/// </summary>
		private int m_nTotalAudio;
		private int m_nTotalVideo;

		private bool m_bEnableDownload;

		/// <summary>
		/// Every string starts empty rather than null, so each attribute is written even when
		/// unset.
		/// </summary>
		private string m_strId        = "";
		private string m_strCourseId = "";
		private string m_strThumbUrl  = "";
		private string m_strTitle     = "";
		/// <summary>
		/// The publish date and the duration are kept as raw text and are never parsed or checked
		/// in this class.
		/// </summary>
		private string m_strDatePublished = "";
		private string m_strVersion   = "";
		private string m_strDuration  = "";
		private string m_strDescription = "";
		private string m_strKeyWords = "";
		
		/// <summary>
		/// These three strings are written as attributes verbatim; this class neither reads nor
		/// interprets their contents.
		/// </summary>
		private string m_strFlashData = "";
		private string m_strHTML5Data = "";
		private string m_strMobileData = "";

		private bwAuthor m_oAuthor;
		private bwApplication m_oApplication;
		private bwSlideMeta m_oSlideMeta;

		#endregion

		#region Public Methods

		/// <summary>
		/// XmlIgnore keeps the launch values out of the project element. They default to null and
		/// must be set in code after loading.
		/// </summary>
		[XmlIgnore]
		public string TinCanLaunchUrl { get; set; }

		[XmlIgnore]
		public string Cmi5LaunchUrl { get; set; }

		[XmlIgnore]
		public string Cmi5CourseIri { get; set; }

		[XmlIgnore]
		public string Cmi5AssignableUnitIri { get; set; }

		//////////////////////////////////////////////////////////////////
		// Id
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("id")]
		public string Id
		{
			get { return m_strId; }
			set { m_strId = value; }
		}

		//////////////////////////////////////////////////////////////////
		// CourseId
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("courseid")]
		public string CourseId
		{
			get { return m_strCourseId; }
			set { m_strCourseId = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Thumbnail
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("thumburl")]
		public string Thumbnail
		{
			get { return m_strThumbUrl; }
		    set { m_strThumbUrl = value; }
		}
		
		//////////////////////////////////////////////////////////////////
		// Title
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("title")]
		public string Title
		{
			get { return m_strTitle; }
			set { m_strTitle = value; }
		}

		//////////////////////////////////////////////////////////////////
		// DatePublished
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("datepublished")]
		public string DatePublished
		{
			get { return m_strDatePublished; }
			set { m_strDatePublished = value; }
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
		// FlashData
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("flashdata")]
		public string FlashData
		{
			get { return m_strFlashData; }
			set { m_strFlashData = value; }
		}
        
		//////////////////////////////////////////////////////////////////
		// HTML5Data
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("html5data")]
		[JsonProperty(PropertyName = "html5data")]
		public string HTML5Data
		{
			get { return m_strHTML5Data; }
			set { m_strHTML5Data = value; }
		}		

		//////////////////////////////////////////////////////////////////
		// MobileData 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("mobiledata")]
		public string MobileData
		{
			get { return m_strMobileData; }
			set { m_strMobileData = value; }
		}
		
		//////////////////////////////////////////////////////////////////
		// EnableDownload
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("enabledownload")]
		public bool EnableDownload
		{
			// A bool attribute is written as "true" or "false", and it reads back false when the
			// attribute is absent.
			get { return m_bEnableDownload; }
			set { m_bEnableDownload = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Duration 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("duration")]
		public string Duration
		{
			get { return m_strDuration; }
			set { m_strDuration = value; }
		}

		//////////////////////////////////////////////////////////////////
		// TotalAudio 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("totalaudio")]
		public int TotalAudio
		{
			// Counts arrive from the XML as given; nothing here checks them against the actual
			// media.
			get { return m_nTotalAudio; }
			set { m_nTotalAudio = value; }
		}
	
		//////////////////////////////////////////////////////////////////
		// TotalVideo
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("totalvideo")]
		public int TotalVideo
		{
			get { return m_nTotalVideo; }
			set { m_nTotalVideo = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Description
		////////////////////////////////////////////////////////////////// 
		[XmlElement("description")]
		public string Description
		{
			// Description and KeyWords use XmlElement, so their text goes into child elements
			// instead of attributes.
			get { return m_strDescription; }
			set { m_strDescription = value; }
		}

		//////////////////////////////////////////////////////////////////
		// KeyWords 
		//////////////////////////////////////////////////////////////////
		[XmlElement("keywords")]
		public string KeyWords
		{
			get { return m_strKeyWords; }
			set { m_strKeyWords = value; }
		}

		//////////////////////////////////////////////////////////////////
		// SlideMeta 
		//////////////////////////////////////////////////////////////////
		[XmlElement("slidemeta")]
		public bwSlideMeta SlideMeta
		{
			// Replacing SlideMeta with null would drop the slidemeta element on the next
			// serialization, because the constructor default would no longer be in place.
			get { return m_oSlideMeta; }
			set { m_oSlideMeta = value; }
		}
		
		//////////////////////////////////////////////////////////////////
		// Author 
		//////////////////////////////////////////////////////////////////
		[XmlElement("author")]
		public bwAuthor Author
		{
			get { return m_oAuthor; }
			set { m_oAuthor = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Application
		//////////////////////////////////////////////////////////////////
		[XmlElement("application")]
		public bwApplication Application
		{
			get { return m_oApplication; }
			set { m_oApplication = value; }
		}

		#endregion
	}
}
