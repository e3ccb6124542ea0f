/*
 * Declares a dialog that can be shown over a parent window and dismissed.
 */
using System.Windows.Forms;

namespace Zaldaren.Licensing
{
    public interface ISubscriptionEnforcerDialog
    {
        void Show(IWin32Window parentWindow);

        void Dismiss();
    }
}
