using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
	/// <summary>
	/// Rotation animation step
	/// </summary>
	public sealed class bwTweenRotation : bwTweenBase
	{
	#region XML Node names
		/// <summary>XML node type</summary>
		public const string XML_NODE_NAME = "rotation";
	#endregion

	#region Rotation Path
		/// <summary>
		/// The ordered rotation segments that make up this step.
		/// </summary>
		private List<bwRotationSegment> m_lPath = null;
	#endregion

	#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public bwTweenRotation() : base()
		{
			// The path list is created here so Segments is never null on a step built in code.
			m_lPath = new List<bwRotationSegment>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="duration">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenRotation(TimeSpan duration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: this((int)duration.TotalMilliseconds, eEasingType, eEasingDir)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenRotation(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: base(nDuration, eEasingType, eEasingDir)
		{
			m_lPath = new List<bwRotationSegment>();
		}
	#endregion

	#region Public bwTweenRotation Methods
		/// <summary>
		/// Motion segments
		/// </summary>
		[XmlArray("path")]
		[XmlArrayItem(typeof(bwRotationSegment), ElementName = "segment")]
		[JsonProperty(PropertyName = "path")]
		public List<bwRotationSegment> Segments
		{
			// The setter replaces the list wholesale, and a null assigned here is kept as null.
			get { return m_lPath; }
			set { m_lPath = value; }
		}
	#endregion
	}
}
