/*
 * Restart prompt that returns a bool and accepts an optional owner window, null by default.
 */
using System.Windows.Forms;

namespace Zaldaren.Design;

public interface IFeatureRestartPrompt
{
    #region methods
    bool PromptForRestart(IWin32Window owner = null);
    #endregion
}
