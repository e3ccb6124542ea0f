using Zaldaren.Bridgewater.Player.Animations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{	
	/// <summary>
	/// Represents the dragpath node embedded in an path object
	/// </summary>
	[Serializable()]
	public sealed class bwDragPathProperties : bwInfiniteLifetimeMarshalByRefObject
	{
		/// <summary>
		/// Fixed element name used by the loader; changing it stops existing dragpath nodes from
		/// being read.
		/// </summary>
		public const string XML_NODE_NAME = "dragpath";		// Node name
		private float m_nStartValue = 0;					// startvalue attribute
		private float m_nEndValue = 0;						// endvalue attribute
		private float m_nIncrement = 0;						// increment attribute
		private bool m_bSnap = false;						// snap attribute
		private bool m_bLiveUpdating = false;				// liveupdating attribute
        private string m_strBindToVar = "";                 // bindto attribute

        private List<bwPositionSegment> m_lPath;			// A list of locations for the "path"

        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwDragPathProperties() : base()
		{
			// The segment list starts empty and non-null; loading from XML or JSON may still
			// replace or clear it through the setter.
			m_lPath = new List<bwPositionSegment>();
		}

		/// <summary>
		/// The initial value of the path
		/// </summary>
		[XmlIgnore()]
		[JsonProperty()]
		public float InitialValue { get; set; }

		/// <summary>
		/// The starting value of the path
		/// </summary>
		[XmlAttribute("startvalue")]
		[JsonProperty(PropertyName = "startvalue")]
		public float StartValue
		{
			get
			{
				return m_nStartValue;
			}
			set
			{
				m_nStartValue = value;
			}
		}
		
		/// <summary>
		/// The end value of the path
		/// </summary>
		[XmlAttribute("endvalue")]
		[JsonProperty(PropertyName = "endvalue")]
		public float EndValue
		{
			get
			{
				return m_nEndValue;
			}
			set
			{
				m_nEndValue = value;
			}
		}

		/// <summary>
		/// The increment of the path
		/// </summary>
		[XmlAttribute("increment")]
		public float Increment
		{
			get
			{
				return m_nIncrement;
			}
			set
			{
				m_nIncrement = value;
			}
		}

		/// <summary>
		/// If each point snaps to value
		/// </summary>
		[XmlAttribute("snap")]
		public bool Snap
		{
			get
			{
				return m_bSnap;
			}
			set
			{
				m_bSnap = value;
			}
		}

		/// <summary>
		/// If the path is live updating
		/// </summary>
		[XmlAttribute("liveupdating")]
		[JsonProperty(PropertyName = "liveupdating")]
		public bool LiveUpdating
		{
			get
			{
				return m_bLiveUpdating;
			}
			set
			{
				m_bLiveUpdating = value;
			}
		}

        /// <summary>
        /// Gets or Sets the variable name to bind the path value to.
        /// </summary>
        [XmlAttribute("bindto")]
        [JsonProperty(PropertyName = "bindto")]
        public string BindToVar
        {
            get { return m_strBindToVar; }
            set { m_strBindToVar = value; }
        }

		/// <summary>
		/// The segments that represent the path
		/// </summary>
		[XmlArray("path")]
		[XmlArrayItem(typeof(bwPositionSegment), ElementName = "segment")]
		[JsonProperty(PropertyName = "path")]
		public List<bwPositionSegment> Segments
		{
			get
			{
				return m_lPath;
			}
			set
			{
				m_lPath = value;
			}
		}
	}
}
