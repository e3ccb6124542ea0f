/*
 * Serializable action that names a frame control and says whether to enable it, with both values
 * read and written as XML attributes. Equals and GetHashCode use both the name and the flag, so
 * two instances with the same pair count as the same action.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Frame
{
    /// <summary>
    /// Summary description for bwActEnableFrameControl.
    /// </summary>
    public sealed class bwActEnableFrameControl : bwAction
    {
        public const string XML_NODE_NAME = "enable_frame_control";

        private string m_strName = "";
        /// <summary>
        /// Starts true, so an element deserialized without an enable attribute still enables the
        /// control.
        /// </summary>
        private bool m_bEnable = true;

        public bwActEnableFrameControl()
            : base()
        {
        }

        public bwActEnableFrameControl(string strName, bool bEnable)
            : base()
        {
            m_strName = strName;
            m_bEnable = bEnable;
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

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActEnableFrameControl;
            if (objOther == null)
                return false;

            var bEqual = (Name == objOther.Name) && (Enable == objOther.Enable);

            return bEqual;
        }

        public override int GetHashCode()
        {
            // Relies on Name being non-null; the field starts empty, but the constructor and
            // setter accept null.
            return (Name.GetHashCode() ^ Enable.GetHashCode());
        }
    }
}
