using System.Windows.Forms;

namespace Zaldaren.Doubles.Windows.Forms;

/// <summary>
/// The members of the Windows Forms Clipboard class that its users read, so that code can take
/// the clipboard or a double of it.
/// </summary>
public interface IClipboard
{
    IDataObject GetDataObject();
}
