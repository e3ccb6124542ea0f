using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
	/// <summary>
	/// Color animation step
	/// </summary>
	public sealed class bwTweenColor : bwTweenBase
	{
	#region XML Node names
		/// <summary>XML node type</summary>
		public const string XML_NODE_NAME = "color";
	#endregion

	#region Properties
		/// <summary>
		/// Both reset flags default to off, so a step restores no colours unless asked to.
		/// </summary>
		private bool m_bResetBefore = false;
		private bool m_bResetAfter = false;
		/// <summary>
		/// Border, fill and text all default to on, so a parameterless step tweens every colour
		/// part of the shape.
		/// </summary>
		private bool m_bBorder = true;
		private bool m_bFill = true;
		private bool m_bText = true;
	#endregion

	#region Color Path
		private List<bwColorSegment> m_lPath = null;
	#endregion

	#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public bwTweenColor() : base()
		{
			// The path list is created here so Segments is never null on a step built in code.
			m_lPath = new List<bwColorSegment>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="timeSpan">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		/// <param name="bBorder">Tween the border color</param>
		/// <param name="bFill">Tween the fill of the shape</param>
		/// <param name="bText">Tween the text of the shape</param>
		public bwTweenColor(TimeSpan timeSpan, eEasingType eEasingType, eEasingDirection eEasingDir, bool bBorder = true, bool bFill = true, bool bText = true)
			: this((int)timeSpan.TotalMilliseconds, eEasingType, eEasingDir, bBorder, bFill, bText)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		/// <param name="bBorder">Tween the border color</param>
		/// <param name="bFill">Tween the fill of the shape</param>
		/// <param name="bText">Tween the text of the shape</param>
		public bwTweenColor(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir, bool bBorder = true, bool bFill = true, bool bText = true)
			: base(nDuration, eEasingType, eEasingDir)
		{
			// These flags come from the constructor's defaults, true unless the caller opts out,
			// matching the field initialisers.
			m_bBorder = bBorder;
			m_bFill = bFill;
			m_bText = bText;
			m_lPath = new List<bwColorSegment>();
		}
	#endregion

	#region Public bwTweenColor Methods
		/// <summary>
		/// Border tween flag
		/// </summary>
		[XmlAttribute("border")]
		public bool Border
		{
			get { return m_bBorder; }
			set { m_bBorder = value; }
		}

		/// <summary>
		/// Fill tween flag
		/// </summary>
		[XmlAttribute("fill")]
		public bool Fill
		{
			get { return m_bFill; }
			set { m_bFill = value; }
		}

		/// <summary>
		/// Text tween flag
		/// </summary>
		[XmlAttribute("text")]
		public bool Text
		{
			get { return m_bText; }
			set { m_bText = value; }
		}

		/// <summary>
		/// Reset before animation
		/// </summary>
		[XmlAttribute("resetbefore")]
		[JsonProperty(PropertyName = "resetbefore")]
		public bool ResetBefore
		{
			get { return m_bResetBefore; }
			set { m_bResetBefore = value; }
		}

		/// <summary>
		/// Reset to default colors after animation
		/// </summary>
		[XmlAttribute("resetafter")]
		[JsonProperty(PropertyName = "resetafter")]
		public bool ResetAfter
		{
			get { return m_bResetAfter; }
			set { m_bResetAfter = value; }
		}

		/// <summary>
		/// Reset flag
		/// </summary>
		[XmlAttribute("reset")]
		public bool Reset
		{
			// Reset always reads as false and drops any value written, so older files that carry
			// "reset" still load but the flag has no effect. Use ResetBefore or ResetAfter
			// instead.
			get { return false; /*NOTE: DEPRECATED*/}
			set { /*NOTE: DEPRECATED*/ }
		}

		/// <summary>
		/// Motion segments
		/// </summary>
		[XmlArray("path")]
		[XmlArrayItem(typeof(bwColorSegment), ElementName = "segment")]
		[JsonProperty(PropertyName = "path")]
		public List<bwColorSegment> Segments
		{
			// The setter replaces the list wholesale, and a null assigned here is kept as null.
			get { return m_lPath; }
			set { m_lPath = value; }
		}
	#endregion
	}
}
