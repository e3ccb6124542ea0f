using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Events {
	/// <summary>
	/// Action triggered when a key is pressed.
	/// </summary>
	public sealed class bwEvtKeyPressed : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "onkeypress";

		// Key codes.
		public const int EnterKey = 13;
		/// <summary>
		/// These are plain integer key codes. KeyCode defaults to EnterKey when the event is
		/// deserialized without a keycode attribute.
		/// </summary>
		public const int EscapeKey = 27;

		// Store shift state.
		private bool m_bShift;
		private bool m_bCtrl;
		private bool m_bAlt;
		/// <summary>
		/// The Enter default applies to the parameterless constructor, which the XML serializer
		/// uses.
		/// </summary>
		private int m_nKeyCode = EnterKey;

		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwEvtKeyPressed() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="nKeyCode"></param>
		/// <param name="bShift"></param>
		/// <param name="bCtrl"></param>
		/// <param name="bAlt"></param>
		public bwEvtKeyPressed(int nKeyCode, bool bShift = false, bool bCtrl = false, bool bAlt = false ) {
			// The modifiers default to false, so the two-argument form matches only a bare key
			// with no Shift, Ctrl or Alt.
			m_nKeyCode = nKeyCode;
			m_bShift = bShift;
			m_bCtrl = bCtrl;
			m_bAlt = bAlt;
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the key code.
		/// </summary>
		[XmlAttribute("keycode")]
		[JsonProperty(PropertyName = "keycode")]
		public int KeyCode {
			get { return m_nKeyCode; }
			set { m_nKeyCode = value; }
		}

		/// <summary>
		/// Gets or sets the shift state.
		/// </summary>
		[XmlAttribute("shift")]
		public bool Shift {
			get { return m_bShift; }
			set { m_bShift = value; }
		}
		
		/// <summary>
		/// Gets or sets the CTRL state.
		/// </summary>
		[XmlAttribute("ctrl")]
		public bool Ctrl {
			get { return m_bCtrl; }
			set { m_bCtrl = value; }
		}

		/// <summary>
		/// Gets or sets the Alt state.
		/// </summary>
		[XmlAttribute("alt")]
		public bool Alt {
			get { return m_bAlt; }
			set { m_bAlt = value; }
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			bwEvtKeyPressed tempEvent = obj as bwEvtKeyPressed;

			// Compare key detail.
			return ((object)tempEvent != null && (Alt == tempEvent.Alt && Ctrl == tempEvent.Ctrl && Shift == tempEvent.Shift && KeyCode == tempEvent.KeyCode));
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// Each bool hashes to 1 or 0, so XOR only flips the low bit. Events that differ only
			// in modifiers often share a hash, but equality still tells them apart.
			return KeyCode.GetHashCode() ^ Alt.GetHashCode() ^ Ctrl.GetHashCode() ^ Shift.GetHashCode();
		}

		#endregion Accessors
	}
}
