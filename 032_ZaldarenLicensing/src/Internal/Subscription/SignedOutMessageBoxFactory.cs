/*
 * Builds each signed-out prompt around a new themed message box, so every call returns an
 * independent window that the caller owns and must dispose.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using System.Windows.Forms;

namespace Zaldaren.Licensing.Internal.Subscription;

/// <summary>
///   <see cref="ISignedOutMessageBoxFactory" />
/// </summary>
internal sealed class SignedOutMessageBoxFactory : ISignedOutMessageBoxFactory
{
    public ISignedOutMessageBox Create(string text,
                                       string messageText,
                                       SignedOutMessageBoxButtons buttons,
                                       MessageBoxIcon icon,
                                       FormStartPosition startPosition)
    {
        // The wrapper configures the new box in its constructor.
        return new SignedOutMessageBox(new UnobservedMessageBox(), text, messageText, buttons, icon, startPosition);
    }
}
