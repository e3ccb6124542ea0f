using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for showing an upgrade message box.
    /// </summary>
    public interface IUpgradeMessageBox
    {
        /// <summary>
        /// Prompts the users to upgrade.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <returns>True if the user chose to upgrade, otherwise false</returns>
        bool PromptToUpgrade(IWin32Window parentWindow);

        /// <summary>
        /// Returns true if the user chose to continue although no backup exists, otherwise false.
        /// </summary>
        bool PromptToProceedWithoutBackup(IWin32Window parentWindow);
    }
}
