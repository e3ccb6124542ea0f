using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Default implementation of <see cref="IClipboardDataObjectProvider"/> that retrieves data
/// from the system clipboard via <see cref="ClipboardEx"/>.
/// </summary>
internal sealed class ClipboardExDataObjectProvider : IClipboardDataObjectProvider
{
    /// <summary>
    /// Retrieves the current clipboard data object from the system clipboard.
    /// </summary>
    /// <returns>The clipboard data object, or <c>null</c> if the clipboard is empty or does not contain an IDataObject.</returns>
    public IDataObject? GetDataObject()
    {
        // Returned as is, with no format check. Callers must handle a null result.
        return ClipboardEx.GetDataObject();
    }

    /// <summary>
    /// True only when the factory gives a value; a null value or a thrown exception gives false.
    /// </summary>
    public bool TryGetFormatData<T>(IDataObject dataObject, string formatName, System.Func<IDataObject, T> dataFactory, out T data, bool reportFailure = true)
    {
        try
        {
            data = dataFactory(dataObject);
        }
        catch (System.Exception)
        {
            data = default;
        }
        return data is not null;
    }
}
