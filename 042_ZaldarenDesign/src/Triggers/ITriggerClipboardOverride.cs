using System.Windows.Forms;

namespace Zaldaren.Design.Triggers
{
    /// <summary>
    /// A clipboard binding that hands the trigger clipboard its own data formats in place of the
    /// default trigger formats (TriggerClipboardData reads them from the current binding).
    /// </summary>
    public interface ITriggerClipboardOverride
    {
        DataFormats.Format TriggerDataXmlFormatOverride { get; }

        DataFormats.Format TriggerDataXmlListFormatOverride { get; }
    }
}
