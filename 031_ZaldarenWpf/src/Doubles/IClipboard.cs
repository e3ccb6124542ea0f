namespace Zaldaren.Doubles.Windows;

/// <summary>
/// The WPF clipboard as its users call it, so that code can take the clipboard or a double of it.
/// </summary>
public interface IClipboard
{
    void SetDataObject(object data, bool copy);
}
