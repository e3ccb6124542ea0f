/*
 * Shows project-file messages through MessageBoxEx, and PromptToSaveAs returns true only when its
 * OK/Cancel warning box returns OK.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

internal sealed class ProjectFileMessageBox : IProjectFileMessageBox
{
    public bool PromptToSaveAs(string message, string saveButtonText)
    {
        return MessageBoxEx.Show(message, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, new[] { saveButtonText }) == DialogResult.OK;
    }

    public void ShowError(string message)
    {
        MessageBoxEx.ShowError(message);
    }
}
