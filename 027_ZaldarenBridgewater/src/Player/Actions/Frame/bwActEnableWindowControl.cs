/*
 * Serializable action that names a window control and carries two flags, Enable and AffectTabStop,
 * all written as XML attributes. All three values take part in both Equals and GetHashCode.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Frame
{
	/// <summary>
	/// Summary description for bwActEnableWindowControl.
	/// </summary>
	public sealed class bwActEnableWindowControl : bwAction
	{
        public const string XML_NODE_NAME = "enable_window_control";

        private string m_strName = "";
        private bool m_bEnable = true;
        /// <summary>
        /// Defaults to false, both as a field and as the constructor's optional argument, and stays
        /// false when the XML has no affectTabStop attribute.
        /// </summary>
        private bool m_bAffectTabStop;

		public bwActEnableWindowControl()
            : base()
		{            
		} 

        public bwActEnableWindowControl(string strName, bool bEnable, bool bAffectTabStop = false)
            : base()
        {
            m_strName = strName;
            m_bEnable = bEnable; 
            m_bAffectTabStop = bAffectTabStop;
        }

		[XmlAttribute("name")]
		public string Name 
		{ 
			get { return m_strName; }
			set { m_strName = value; } 
		}


        [XmlAttribute("enable")]
		public bool Enable 
		{ 
			get { return m_bEnable; }
			set { m_bEnable = value; } 
		}

        [XmlAttribute("affectTabStop")]
        public bool AffectTabStop
        {
            get { return m_bAffectTabStop; }
            set { m_bAffectTabStop = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActEnableWindowControl;
            if (objOther == null)
                return false;

            var bEqual = (Name == objOther.Name) && (Enable == objOther.Enable) && (AffectTabStop == objOther.AffectTabStop);

            return bEqual;
        }

		public override int GetHashCode()
		{
			// Bool hashes are 1 and 0, so for one name, both flags true hashes the same as both
			// flags false; Equals still tells those two apart.
			return (Name.GetHashCode() ^ Enable.GetHashCode() ^ AffectTabStop.GetHashCode());
		}
    }
}
