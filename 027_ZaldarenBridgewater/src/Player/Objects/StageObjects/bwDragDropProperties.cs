using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
	/// <summary>
	/// Represents the dragdrop node embedded in an path object
	/// </summary>
	[Serializable()]
	public sealed class bwDragDropProperties : bwInfiniteLifetimeMarshalByRefObject
	{
		/// <summary>
		/// Fixed name of the XML element this class is read from and written to; renaming it breaks
		/// loading of saved slide files.
		/// </summary>
		public const string XML_NODE_NAME = "dragdrop";
		private bool m_bDragEnabled = false;	// dragenabled attribute
		private bool m_bDropEnabled = false;	// dropenabled attribute
		private bool m_bDragOverEnabled = false;	// dragoverenabled attribute
		private int m_nSnapX = 0;				// snapx attribute
		private int m_nSnapY = 0;               // snapy attribute
		/// <summary>
		/// Defaults to true, so an object returns to its start when dropped unless the file sets
		/// dragreturn to false.
		/// </summary>
		private bool m_bDragReturn = true;		// dragreturn attribute
		private bool m_bMultiDrop = false;		// multidrop attribute
		private eDropType m_eDropType = eDropType.snap;   // droptype attribute
		/// <summary>
		/// Both drop offsets default to 20 rather than 0, so a file that omits them still gets a 20
		/// by 20 offset.
		/// </summary>
		private int m_nXOffset = 20;            // dropoffsetx attribute
		private int m_nYOffset = 20;			// dropoffsety attribute

		/// <summary>
		/// Both id lists are created in the constructor, so they start empty and are non-null until
		/// a setter replaces them.
		/// </summary>
		private List<string> m_lDragDropIds;		// <dragdropids>
		private List<string> m_lDragOverIds;		// <dragoverids>

		/// <summary>
		/// Default Constructor
		/// </summary>
		public bwDragDropProperties() : base()
		{
			m_lDragDropIds = new List<string>();
			m_lDragOverIds = new List<string>();
		}

		/// <summary>
		/// Add a drop Id
		/// </summary>
		/// <param name="strDragDropId">Add a string</param>
		public void AddDragDropId(string strDragDropId)
		{
			// Skips ids already in the list, so adding the same id twice stores it once;
			// comparison is ordinal and case-sensitive.
			if (m_lDragDropIds.Find(str => str == strDragDropId) == null)
				m_lDragDropIds.Add(strDragDropId);
		}

		/// <summary>
		/// Add a dragover Id
		/// </summary>
		/// <param name="strDragOverId"></param>
		public void AddDragOverId(string strDragOverId)
		{
			// Same duplicate rule as AddDragDropId: an id already present is not added again.
			if (m_lDragOverIds.Find(str => str == strDragOverId) == null)
				m_lDragOverIds.Add(strDragOverId);
		}

        #region Public Properties

        /// <summary>
        /// Enabled
        /// </summary>
        [XmlAttribute("dragenabled")]
		[JsonProperty(PropertyName = "dragenabled")]
		public bool DragEnabled
		{
			get
			{
				return m_bDragEnabled;
			}
			set
			{
				m_bDragEnabled = value;
			}
		}

		/// <summary>
		/// Drop Enabled
		/// </summary>
		[XmlAttribute("dropenabled")]
		[JsonProperty(PropertyName = "dropenabled")]
		public bool DropEnabled
		{
			get
			{
				return m_bDropEnabled;
			}
			set
			{
				m_bDropEnabled = value;
			}
		}

		/// <summary>
		/// Drag Over Enabled
		/// </summary>
		[XmlAttribute("dragoverenabled")]
		[JsonProperty(PropertyName = "dragoverenabled")]
		public bool DragOverEnabled
		{
			get
			{
				return m_bDragOverEnabled;
			}
			set
			{
				m_bDragOverEnabled = value;
			}
		}

		/// <summary>
		/// The snap X point
		/// </summary>
		[XmlAttribute("snapx")]
		[JsonProperty(PropertyName = "snapx")]
		public int SnapX
		{
			get
			{
				return m_nSnapX;
			}
			set
			{
				m_nSnapX = value;
			}
		}

		/// <summary>
		/// The snap Y point
		/// </summary>
		[XmlAttribute("snapy")]
		[JsonProperty(PropertyName = "snapy")]
		public int SnapY
		{
			get
			{
				return m_nSnapY;
			}
			set
			{
				m_nSnapY = value;
			}
		}

		/// <summary>
		/// The Drag Return Property
		/// </summary>
		[XmlAttribute("dragreturn")]
		[JsonProperty(PropertyName = "dragreturn")]
		public bool DragReturn
		{
			get
			{
				return m_bDragReturn;
			}
			set
			{
				m_bDragReturn = value;
			}
		}

		/// <summary>
		/// The Multi Drop Property
		/// </summary>
		[XmlAttribute("multidrop")]
		[JsonProperty(PropertyName = "multidrop")]
		public bool MultiDrop
		{
			get
			{
				return m_bMultiDrop;
			}
			set
			{
				m_bMultiDrop = value;
			}
		}

		/// <summary>
		/// The Drop Type
		/// </summary>
		[XmlAttribute("droptype")]
		[JsonProperty(PropertyName = "droptype")]
		public eDropType DropType
		{
			get
			{
				return m_eDropType;
			}
			set
			{
				m_eDropType = value;
			}
		}

		/// <summary>
		/// The Drop Offset X value
		/// </summary>
		[XmlAttribute("dropoffsetx")]
		[JsonProperty(PropertyName = "dropoffsetx")]
		public int DropOffsetX
		{
			get
			{
				return m_nXOffset;
			}
			set
			{
				m_nXOffset = value;
			}
		}

		/// <summary>
		/// The Drop Offset Y value
		/// </summary>
		[XmlAttribute("dropoffsety")]
		[JsonProperty(PropertyName = "dropoffsety")]
		public int DropOffsetY
		{
			get
			{
				return m_nYOffset;
			}
			set
			{
				m_nYOffset = value;
			}
		}

		/// <summary>
		/// The Ids of the draggable objects
		/// </summary>
		[XmlArray("dragdropids")]
		[XmlArrayItem(typeof(string), ElementName = "dragdropid")]
		[JsonProperty(PropertyName = "dragdropids")]
		public List<string> DragDropIds
		{
			get
			{
				return m_lDragDropIds;
			}
			// Replaces the list outright; XML or JSON loading, or a caller, may assign null, and
			// the Add methods would then throw.
			set
			{
				m_lDragDropIds = value;
			}
		}

		/// <summary>
		/// The Ids of the shadow objects
		/// </summary>
		[XmlArray("dragoverids")]
		[XmlArrayItem(typeof(string), ElementName = "dragoverid")]
		[JsonProperty(PropertyName = "dragoverids")]
		public List<string> DragOverIds
		{
			get
			{
				return m_lDragOverIds;
			}
			set
			{
				m_lDragOverIds = value;
			}
		}
        #endregion
    }
}
