using System.Windows.Forms;

namespace Zaldaren.Doubles.Windows.Forms;

/// <summary>
/// The Windows Forms Clipboard class behind <see cref="IClipboard"/>.
/// </summary>
public sealed class ClipboardWrapper : IClipboard
{
    public IDataObject GetDataObject() => Clipboard.GetDataObject();
}
