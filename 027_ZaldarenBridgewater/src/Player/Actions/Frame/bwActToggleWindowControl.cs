/*
 * Serializable action that names a window control to toggle, plus an AffectTabStop flag, both
 * written as XML attributes. Equality and hashing use both values.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Frame
{
	/// <summary>
	/// Summary description for bwActToggleWindowControl.
	/// </summary>
	public sealed class bwActToggleWindowControl : bwAction
	{
        public const string XML_NODE_NAME = "toggle_window_control";

		private string m_strName = "";
        /// <summary>
        /// Defaults to false as a field and as the optional constructor argument, and stays false
        /// when the attribute is missing.
        /// </summary>
        private bool m_bAffectTabStop;

        public bwActToggleWindowControl()
            : base()
		{
		}

        public bwActToggleWindowControl(string strName, bool bAffectTabStop = false)
            : base()
        {
            m_strName = strName;
            m_bAffectTabStop = bAffectTabStop;
        }

		[XmlAttribute("name")]
		public string Name 
		{ 
			get { return m_strName; }
			set { m_strName = value; } 
		}

        [XmlAttribute("affectTabStop")]
        public bool AffectTabStop
        {
            get { return m_bAffectTabStop; }
            set { m_bAffectTabStop = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActToggleWindowControl;
            if (objOther == null)
                return false;

            var bEqual = (Name == objOther.Name) && (AffectTabStop == objOther.AffectTabStop);

            return bEqual;
        }

		public override int GetHashCode()
		{
            // Needs a non-null Name; the flag contributes 1 or 0 to the hash.
            return (Name.GetHashCode() ^ AffectTabStop.GetHashCode());
		}
    }
}
