/*
 * Shows the end user agreement through Memo, optionally with an agree button, returning Memo's
 * result.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

internal sealed class EulaView : IEulaView
{
    public bool Show(IWin32Window parentWindow, bool showAgreeButton)
    {
        return Memo.Show(parentWindow, Properties.Resources.EndUserAgreement, ZaldarenApplication.EULA, showAgreeButton);
    }
}
