/*
 * Describes how a referenced object is shown: duration, direction, an optional custom animation
 * id, a reverse flag and an object reference, mapped to XML and, where marked, to JSON. The
 * reported transition name is derived from the animation id, not read from a stored value. The
 * ShouldSerialize methods keep the animation-only attributes out of the output while no animation
 * id is set. Equality and hashing combine direction, duration, the derived transition and the
 * object reference.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Displays content
	/// </summary>
	public class bwActDisplay : bwAction
	{
	#region Fields
		protected int m_nDuration;
		protected bool m_bReverse;
		private string transitionString = "";
		protected bwValueRef m_oObjRef = null;             // referenced object
		protected int m_nDirection = 1;
		protected string m_strAnimationId = "";
	#endregion

		public bwActDisplay() { }

		/// <summary>
		/// Wraps strObjRef in a new bwValueRef of the given type, which is eValueType.str when no
		/// type is passed.
		/// </summary>
		public bwActDisplay(int nDuration, int nDirection, string strObjRef, eValueType vtType = eValueType.str)
		{
			m_nDuration = nDuration;
			m_nDirection = nDirection;
			m_oObjRef = new	bwValueRef(vtType, strObjRef);
		}
	#region Public Methods
		/// <summary>
		/// The string representation of transition setting from xml
		/// </summary>
		[XmlAttribute("transition")]
		[JsonProperty(PropertyName = "transition")]
		public string TransitionString
		{
			// Returns "custom" whenever AnimationId is non-empty and "appear" otherwise, so an id
			// of "zoom" yields "custom" and an empty or null id yields "appear".
			get
			{
				if (!string.IsNullOrEmpty(AnimationId))
				{
					return "custom";
				}
				return "appear";
			}
			set { transitionString = value; }
		}

		/// <summary>
		/// Duration of transition
		/// </summary>
		[XmlAttribute("duration")]
		[JsonIgnore]
		public int Duration
		{
			get { return m_nDuration; }
			set { m_nDuration = value; }
		}

		/// <summary>
		/// Direction
		/// </summary>
		[XmlAttribute("direction")]
		[JsonIgnore]
		public int Direction
		{
			get { return m_nDirection; }
			set { m_nDirection = value; }
		}

		/// <summary>
		/// Animation Id
		/// </summary>
		[XmlAttribute("animationid")]
		public string AnimationId
		{
			get { return m_strAnimationId; }
			set { m_strAnimationId = value; }
		}

		public virtual bool ShouldSerializeAnimationId()
		{
			return !string.IsNullOrEmpty(AnimationId);
		}

		/// <summary>
		/// Reversed
		/// </summary>
		[XmlAttribute("reverse")]
		public bool Reverse
		{
			get { return m_bReverse; }
			set { m_bReverse = value; }
		}

		/// <summary>
		/// Reverse is written only alongside a custom animation, using the same AnimationId test as
		/// ShouldSerializeAnimationId.
		/// </summary>
		public virtual bool ShouldSerializeReverse()
		{
			return !string.IsNullOrEmpty(AnimationId);
		}

		/// <summary>
		/// Reference to the object that will be displayed
		/// </summary>
		[XmlElement("objref")]
		[JsonProperty(PropertyName = "objRef")]
		public bwValueRef ObjectRef
		{
			get { return m_oObjRef; }
			set { m_oObjRef = value; }
		}

		public override bool Equals(object obj)
		{
			// The exact-type check stops a derived display action from comparing equal to one of
			// another type with the same settings.
			if (!(obj is bwActDisplay other) || other.GetType() != GetType())
			{
				return false;
			}

			return Direction == other.Direction && Duration == other.Duration && TransitionString == other.TransitionString &&
				   ObjectRef == other.ObjectRef;
		}

		public override int GetHashCode()
		{
			return Direction.GetHashCode() ^ Duration.GetHashCode() ^ TransitionString.GetHashCode() ^ ObjectRef.GetHashCode();
		}
	#endregion
	}
}
