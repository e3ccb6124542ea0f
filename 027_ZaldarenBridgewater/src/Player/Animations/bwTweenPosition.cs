/*
 * Describes a position animation step: a list of path segments plus flags for rotation along the
 * path, a start point relative to the object, and absolute text start and end, mapped to XML
 * attributes or elements and to JSON names. Every constructor creates an empty segment list, and
 * the TimeSpan overload forwards its whole milliseconds to the int one. The ShouldSerialize
 * methods decide which optional values appear when the step is written out.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
	/// <summary>
	/// Position animation step
	/// </summary>
	public sealed class bwTweenPosition : bwTweenBase
	{
	#region XML Node names
		/// <summary>XML node type</summary>
		public const string XML_NODE_NAME = "position";
	#endregion

	#region Fields
		private List<bwPositionSegment> m_lPath = null;

		/// <summary>
		/// With no ShouldSerialize methods, these two flags are written on every serialization,
		/// false included.
		/// </summary>
		bool m_bRelativeRotation = false;
		bool m_bRelativeStartPoint = false;

		bool m_bAbsoluteTextStart = false;
		bool m_bAbsoluteTextEnd = false;

		/// <summary>
		/// Stays null unless assigned, since no constructor sets it.
		/// </summary>
		bwVarPoint m_ptTextStartOffset;
	#endregion

	#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public bwTweenPosition() : base()
		{
			m_lPath = new List<bwPositionSegment>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="duration">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenPosition(TimeSpan duration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: this((int)duration.TotalMilliseconds, eEasingType, eEasingDir)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenPosition(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: base(nDuration, eEasingType, eEasingDir)
		{
			m_lPath = new List<bwPositionSegment>();
		}
	#endregion

	#region Public bwTweenPosition Methods
		/// <summary>
		/// Relative rotation following path
		/// </summary>
		[XmlAttribute("relativerotation")]
		[JsonProperty(PropertyName = "relativerotation")]
		public bool RelativeRotation
		{
			get { return m_bRelativeRotation; }
			set { m_bRelativeRotation = value; }
		}

		/// <summary>
		/// Relative to object starting point
		/// </summary>
		[XmlAttribute("relativestartpoint")]
		[JsonProperty(PropertyName = "relativestartpoint")]
		public bool RelativeStartPoint
		{
			get { return m_bRelativeStartPoint; }
			set { m_bRelativeStartPoint = value; }
		}

		/// <summary>
		/// Motion path segments
		/// </summary>
		[XmlArray("path")]
		[XmlArrayItem(typeof(bwPositionSegment), ElementName = "segment")]
		[JsonProperty(PropertyName = "path")]
		public List<bwPositionSegment> Segments
		{
			// The setter replaces the whole list, and a null assigned here is kept as null.
			get { return m_lPath; }
			set { m_lPath = value; }
		}

		[XmlAttribute("absolutetextstart")]
		[JsonProperty(PropertyName = "absolutetextstart")]
		public bool AbsoluteTextStart
		{
			get { return m_bAbsoluteTextStart; }
			set { m_bAbsoluteTextStart = value; }
		}

		/// <summary>
		/// Writes absolutetextstart only when it is true, so a false value is left out and reads
		/// back as the field's false default.
		/// </summary>
		public bool ShouldSerializeAbsoluteTextStart()
		{
			return m_bAbsoluteTextStart;
		}

		[XmlAttribute("absolutetextend")]
		[JsonProperty(PropertyName = "absolutetextend")]
		public bool AbsoluteTextEnd
		{
			get { return m_bAbsoluteTextEnd; }
			set { m_bAbsoluteTextEnd = value; }
		}

		/// <summary>
		/// Applies the same rule as ShouldSerializeAbsoluteTextStart to absolutetextend.
		/// </summary>
		public bool ShouldSerializeAbsoluteTextEnd()
		{
			return m_bAbsoluteTextEnd;
		}

		[XmlElement("textstartoffset")]
		[JsonProperty(PropertyName = "textstartoffset")]
		public bwVarPoint TextStartOffset
		{
			get { return m_ptTextStartOffset; }
			set { m_ptTextStartOffset = value; }
		}
		public bool ShouldSerializeTextStartOffset()
		{
			// TextStartOffset is never written, though the XML serializer can still read a
			// textstartoffset element into it on load.
			return false; // deprecated;
		}
	#endregion
	}
}
