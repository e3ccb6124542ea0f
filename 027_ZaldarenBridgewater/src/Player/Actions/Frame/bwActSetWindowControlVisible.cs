/*
 * Serializable action that names a window control and sets its visibility, with both values as XML
 * attributes. Equals compares the name and the flag, and GetHashCode combines them.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Frame
{
    /// <summary>
    /// Summary description for bwActSetWindowControlVisible.
    /// </summary>
    public sealed class bwActSetWindowControlVisible : bwAction
    {
        public const string XML_NODE_NAME = "set_window_control_visible";

        private string m_strName = "";
        /// <summary>
        /// Starts true, so an element with no visible attribute makes the control visible.
        /// </summary>
        private bool m_bVisible = true;

        public bwActSetWindowControlVisible()
            : base()
        {
        }

        public bwActSetWindowControlVisible(string strName, bool bVisible)
            : base()
        {
            m_strName = strName;
            m_bVisible = bVisible;
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }


        [XmlAttribute("visible")]
        public bool Visible
        {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActSetWindowControlVisible;
            if (objOther == null)
                return false;

            var bEqual = (Name == objOther.Name) && (Visible == objOther.Visible);

            return bEqual;
        }

        public override int GetHashCode()
        {
            // A bool hashes to 1 or 0, so the visible and hidden forms of one name differ only in
            // the lowest bit.
            return (Name.GetHashCode() ^ Visible.GetHashCode());
        }
    }
}
