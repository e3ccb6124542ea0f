namespace Zaldaren.Doubles.Windows;

/// <summary>
/// The WPF clipboard behind <see cref="IClipboard"/>.
/// </summary>
public sealed class ClipboardWrapper : IClipboard
{
    public void SetDataObject(object data, bool copy) => System.Windows.Clipboard.SetDataObject(data, copy);
}
