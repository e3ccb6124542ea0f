namespace Zaldaren.Bridgewater.Player.Animations
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Newtonsoft.Json;

	/// <summary>
	/// Scale animation step
	/// </summary>
	public sealed class bwTweenScale : bwTweenBase
	{
	#region XML Node names
		/// <summary>XML node type</summary>
		public const string XML_NODE_NAME = "scale";
	#endregion

	#region Motion Path
		/// <summary>
		/// The ordered scale segments. The list is created by every constructor.
		/// </summary>
		private List<bwScaleSegment> m_lPath = null;

		/// <summary>
		/// Both flags default to false and are always written, because there is no ShouldSerialize
		/// method for them.
		/// </summary>
		private bool m_bTextOnly = false;
		private bool m_bUseGlobalAxes = false;
	#endregion

	#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public bwTweenScale() : base()
		{
			// The path list is created here so Segments is never null on a step built in code.
			m_lPath = new List<bwScaleSegment>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="timeSpan">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenScale(TimeSpan timeSpan, eEasingType eEasingType, eEasingDirection eEasingDir)
			: this((int)timeSpan.TotalMilliseconds, eEasingType, eEasingDir)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenScale(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: base(nDuration, eEasingType, eEasingDir)
		{
			m_lPath = new List<bwScaleSegment>();
		}
	#endregion

	#region Public bwTweenScale Methods
		/// <summary>
		/// Motion segments
		/// </summary>
		[XmlArray("path")]
		[XmlArrayItem(typeof(bwScaleSegment), ElementName = "segment")]
		[JsonProperty(PropertyName = "path")]
		public List<bwScaleSegment> Segments
		{
			// The setter replaces the list wholesale, and a null assigned here is kept as null.
			get { return m_lPath; }
			set { m_lPath = value; }
		}

		/// <summary>
		/// Scale only text
		/// </summary>
		[XmlAttribute("textonly")]
		[JsonProperty(PropertyName = "textonly")]
		
		public bool TextOnly
		{
			get { return m_bTextOnly; }
			set { m_bTextOnly = value; }
		}

		/// <summary>
		/// Should global axes be used
		/// </summary>
		[XmlAttribute("useglobalaxes")]
		[JsonProperty(PropertyName = "useglobalaxes")]
		public bool UseGlobalAxes
		{
			get { return m_bUseGlobalAxes; }
			set { m_bUseGlobalAxes = value; }
		}
	#endregion
	}
}
