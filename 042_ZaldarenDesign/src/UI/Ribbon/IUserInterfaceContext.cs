/*
 * Holds a settable clipboard binding for the user interface.
 */
using Zaldaren.Model;

namespace Zaldaren.Design.UI.Ribbon
{
    public interface IUserInterfaceContext
    {
        IClipboard ClipboardBinding { get; set; }
    }
}
