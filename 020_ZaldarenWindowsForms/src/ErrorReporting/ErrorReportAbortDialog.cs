/*
 * Shows the text and caption in a Yes/No error message box and returns true only when Yes is
 * chosen.
 */
using System.Windows.Forms;
using Zaldaren.Model;

namespace Zaldaren.Windows.Forms.ErrorReporting;

internal sealed class ErrorReportAbortDialog : IErrorReportAbortDialog
{
    public bool Show(string text, string caption)
    {
        return MessageBoxEx.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;
    }
}
