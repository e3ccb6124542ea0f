/*
 * A generic pair that places an item of type T on the clipboard and reads one back.
 */
namespace Zaldaren.Model;

public interface IClipboardActions<T>
{
    void CopyItemToClipboard(T item);

    T RetrieveItemFromClipboard();
}
