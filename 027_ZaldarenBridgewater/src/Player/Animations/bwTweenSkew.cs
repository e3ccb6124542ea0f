using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
	/// <summary>
	/// Skew animation step
	/// </summary>
	public sealed class bwTweenSkew : bwTweenBase
	{
	#region XML Node names
		/// <summary>XML node type</summary>
		public const string XML_NODE_NAME = "skew";
	#endregion

	#region Motion Path
		private List<bwSkewSegment> m_lPath = null;
		/// <summary>
		/// The registration point is null after the parameterless constructor. The duration-only
		/// constructors set it to (0,0) with unit multipliers.
		/// </summary>
		private bwVarPoint m_ptReg;
		private bool m_bUseGlobalAxes = false;
		/// <summary>
		/// The corner defaults to BottomRight and matters only with global axes; see
		/// ShouldSerializeCorner.
		/// </summary>
		private eObjectCorner m_eCorner = eObjectCorner.BottomRight;
	#endregion

	#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public bwTweenSkew()
		{
			// Unlike the timed constructors, this one leaves m_ptReg null; it is filled from XML
			// when the file has a regpoint element.
			m_lPath = new List<bwSkewSegment>();
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="duration">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenSkew(TimeSpan duration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: this((int)duration.TotalMilliseconds, eEasingType, eEasingDir)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenSkew(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: base(nDuration, eEasingType, eEasingDir)
		{
			m_lPath = new List<bwSkewSegment>();
			// A zero position and zero offsets with multipliers of 1 give a neutral registration
			// point.
			m_ptReg = new bwVarPoint(0, 0, 0, 0, 1, 1);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="duration">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		/// <param name="ptReg">Registration offset point</param>
		public bwTweenSkew(TimeSpan duration, eEasingType eEasingType, eEasingDirection eEasingDir, bwVarPoint ptReg)
			: this((int) duration.TotalMilliseconds, eEasingType, eEasingDir, ptReg)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		/// <param name="ptReg">Registration offset point</param>
		public bwTweenSkew(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir, bwVarPoint ptReg)
			: base(nDuration, eEasingType, eEasingDir)
		{
			m_lPath = new List<bwSkewSegment>();
			// The point the caller supplies is stored as is, including null.
			m_ptReg = ptReg;
		}
	#endregion

	#region Public bwTweenSkew Methods


		/// <summary>
		/// Reg point
		/// </summary>
		[XmlElement("regpoint")]
		public bwVarPoint RegPoint
		{
			get { return m_ptReg; }
			set { m_ptReg = value; }
		}

		// need to add this for XML serialization
		public bool ShouldSerializeUseGlobalAxes()
		{
			return m_bUseGlobalAxes;
		}

		/// <summary>
		/// Use Global Axes
		/// </summary>
		[XmlAttribute("useglobalaxes")]
		public bool UseGlobalAxes
		{
			get { return m_bUseGlobalAxes; }
			set { m_bUseGlobalAxes = value; }
		}

		// need to add this for XML serialization
		public bool ShouldSerializeCorner()
		{
			// The corner is tied to the global-axes flag, so it is written only when global axes
			// are on.
			return m_bUseGlobalAxes;
		}

		/// <summary>
		/// Corner
		/// </summary>
		[XmlAttribute("corner")]
		public eObjectCorner Corner
		{
			get { return m_eCorner; }
			set { m_eCorner = value; }
		}

		/// <summary>
		/// Motion segments
		/// </summary>
		[XmlArray("path")]
		[XmlArrayItem(typeof(bwSkewSegment), ElementName = "segment")]
		[JsonProperty(PropertyName = "path")]
		public List<bwSkewSegment> Segments
		{
			// The setter replaces the list wholesale, and a null assigned here is kept as null.
			get { return m_lPath; }
			set { m_lPath = value; }
		}
	#endregion
	}
}
