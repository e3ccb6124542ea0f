/*
 * Declares a factory that builds a signed-out message box from two strings, a button set, an icon
 * and a start position.
 */
using Zaldaren.ThreeSixty.Model;
using System.Windows.Forms;

namespace Zaldaren.Licensing
{
    public interface ISignedOutMessageBoxFactory
    {
        ISignedOutMessageBox Create(string text, string messageText, SignedOutMessageBoxButtons buttons, MessageBoxIcon icon, FormStartPosition startPosition);
    }
}
