/*
 * Checks and performs pasting of an IDataObject into a destination slide, optionally in place.
 */
using System.Windows.Forms;

namespace Zaldaren.Design;

public interface IPasteHandler
{
    #region methods
    bool CanPaste(IDataObject dataObject, ISlideBase destinationSlide);

    bool Paste(IDataObject dataObject, ISlideBase destinationSlide, bool pasteInPlace);
    #endregion
}
