/*
 * Shows the two upgrade prompts as message boxes and turns the user's choice into a bool.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using static Zaldaren.Instances;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Zaldaren.Windows.Forms;

internal sealed class UpgradeMessageBox : IUpgradeMessageBox
{
    public bool PromptToUpgrade(IWin32Window parentWindow)
    {
        // The format string gives the previous-version line, a newline, the upgrade line, a blank
        // line, then the backup note. The custom labels Upgrade and Not now sit on the Yes and No
        // buttons, so true means the user chose to upgrade.
        return MessageBoxEx.Show(
                   parentWindow,
                   string.Format(
                       CultureInfo.CurrentUICulture,
                       "{0}{1}{2}{1}{1}{3}",
                       string.Format(CultureInfo.CurrentUICulture, Zaldaren.Resources.Properties.Resources.PreviousVersionOfX,
                           Zaldaren.Instances.ProductInformation.Product),
                       Environment.NewLine,
                       string.Format(CultureInfo.CurrentUICulture, Zaldaren.Resources.Properties.Resources.UpgradeToX,
                           Zaldaren.Instances.ProductInformation.MonikeredProductName),
                       Zaldaren.Resources.Properties.Resources.DontWorryBackup),
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Information,
                   [Zaldaren.Resources.Properties.Resources.Upgrade, Zaldaren.Resources.Properties.Resources.NotNow]) ==
               DialogResult.Yes;
    }

    /// <summary>
    /// Asks whether to go on although no backup could be made; only Yes returns true.
    /// </summary>
    public bool PromptToProceedWithoutBackup(IWin32Window parentWindow)
        => MessageBoxEx.Show(
               parentWindow,
               Zaldaren.Resources.Properties.Resources.UnableToCreateBackup,
               Zaldaren.Resources.Properties.Resources.BackupProject,
               MessageBoxButtons.YesNo,
               MessageBoxIcon.Question) == DialogResult.Yes;
}
