/*
 * Maps a control layout to a control_layout XML root. XmlSerializer uses the empty constructor,
 * and the other constructor passes a name to the base.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [XmlRoot(ElementName = "control_layout")]
    public sealed class PreviewControlLayout : Zaldaren.Bridgewater.Frame.bwControlLayout
    {
        #region Constructors
        public PreviewControlLayout()
        {
        }

        public PreviewControlLayout(string strName) : base(strName)
        {
        }
        #endregion Constructors
    }
}
