namespace Zaldaren.Bridgewater.Player.Animations
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Objects;
	using Newtonsoft.Json;

	/// <summary>
	/// Mask animation step
	/// </summary>
	public sealed class bwTweenMask : bwTweenBase
	{
	#region XML Node names
		/// <summary>XML node type</summary>
		public const string XML_NODE_NAME = "mask";
	#endregion

	#region Member Variables
		/// <summary>
		/// A new mask step has no transition type and is an entrance effect until set.
		/// </summary>
		private eMaskType m_strType = eMaskType.none;
		private eMaskEffectType m_strEffectType = eMaskEffectType.entrance;
	#endregion

	#region Settings Collection
		private List<bwMaskSetting> m_lSettings = null;
	#endregion

	#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public bwTweenMask() : base()
		{
			// The settings list is created here so Settings is never null on a step built in code.
			m_lSettings = new List<bwMaskSetting>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="duration">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		/// <param name="strType">Transition Type</param>
		/// <param name="strEffectType">Mask Effect Type</param>
		public bwTweenMask(TimeSpan duration, eEasingType eEasingType, eEasingDirection eEasingDir, eMaskType strType = eMaskType.none, eMaskEffectType strEffectType = eMaskEffectType.entrance)
			: this((int)duration.TotalMilliseconds, eEasingType, eEasingDir, strType, strEffectType)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		/// <param name="strType">Transition Type</param>
		/// <param name="strEffectType">Mask Effect Type</param>
		public bwTweenMask(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir, eMaskType strType = eMaskType.none, eMaskEffectType strEffectType = eMaskEffectType.entrance)
			: base(nDuration, eEasingType, eEasingDir)
		{
			m_strType = strType;
			m_strEffectType = strEffectType;
			m_lSettings = new List<bwMaskSetting>();
		}
	#endregion

	#region Public bwTweenMask Methods

		// need to add this for XML serialization
		public bool ShouldSerializeEffectType()
		{
			// The effect type is written only when it is exit. Entrance is the default, so it is
			// left out and comes back as entrance on load.
			return m_strEffectType == eMaskEffectType.exit;
		}

		/// <summary>
		/// Mask type
		/// </summary>
		[XmlAttribute("type")]
		public eMaskType Type
		{
			get { return m_strType; }
			set { m_strType = value; }
		}

		/// <summary>
		/// Mask Effect type
		/// </summary>
		[XmlAttribute("effecttype")]
		[JsonProperty(PropertyName = "effecttype")]
		public eMaskEffectType EffectType
		{
			get { return m_strEffectType; }
			set { m_strEffectType = value; }
		}

		/// <summary>
		/// Targeted object property settings
		/// </summary>
		[XmlArray("settings")]
		[XmlArrayItem(typeof(bwMaskSetting), ElementName = "setting")]
		public List<bwMaskSetting> Settings
		{
			// The setter replaces the list wholesale, and a null assigned here is kept as null.
			get { return m_lSettings; }
			set { m_lSettings = value; }
		}
	#endregion
	}
}
