namespace Zaldaren.Bridgewater.Player.Animations
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Newtonsoft.Json;


	/// <summary>
	/// Matrix animation step
	/// </summary>
	public sealed class bwTweenMatrix : bwTweenBase
	{
	#region XML Node names
		/// <summary>XML node type</summary>
		public const string XML_NODE_NAME = "matrix";
	#endregion

		/// <summary>
		/// The ordered matrix segments that make up this step.
		/// </summary>
		private List<bwMatrixSegment> m_lPath = null;

	#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public bwTweenMatrix() : base()
		{
			// The path list is created here so Segments is never null on a step built in code.
			m_lPath = new List<bwMatrixSegment>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="duration">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenMatrix(TimeSpan duration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: this((int)duration.TotalMilliseconds, eEasingType, eEasingDir)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenMatrix(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: base(nDuration, eEasingType, eEasingDir)
		{
			m_lPath = new List<bwMatrixSegment>();
		}
	#endregion

	#region Public bwTweenMatrix Methods
		/// <summary>
		/// Motion segments
		/// </summary>
		[XmlArray("path")]
		[XmlArrayItem(typeof(bwMatrixSegment), ElementName = "segment")]
		[JsonProperty(PropertyName = "path")]
		public List<bwMatrixSegment> Segments
		{
			// The setter replaces the list wholesale, and a null assigned here is kept as null.
			get { return m_lPath; }
			set { m_lPath = value; }
		}
	#endregion
	}
}
