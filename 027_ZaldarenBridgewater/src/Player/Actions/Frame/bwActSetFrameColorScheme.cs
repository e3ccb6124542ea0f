/*
 * Serializable action whose only state is a color scheme name, written as the name XML attribute.
 * Equality and hashing follow that name alone, so any two instances with the same name are equal.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Frame
{
    /// <summary>
    /// Summary description for bwActSetFrameColorScheme.
    /// </summary>
    public sealed class bwActSetFrameColorScheme : bwAction
    {
        public const string XML_NODE_NAME = "set_frame_color_scheme";

        private string m_strName = "";


        public bwActSetFrameColorScheme()
            : base()
        {
        }

        public bwActSetFrameColorScheme(string strName)
            : base()
        {
            m_strName = strName;
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActSetFrameColorScheme;
            if (objOther == null)
                return false;

            var bEqual = (Name == objOther.Name);

            return bEqual;
        }

        public override int GetHashCode()
        {
            // Needs a non-null Name; the field starts as an empty string, but a null given to the
            // constructor or setter reaches this call.
            return (Name.GetHashCode());
        }
    }
}
