/*
 * Exposes what callers need from a message box window: buttons and their texts, icon, message,
 * title, start position, the closing event and a read-only result. It adds InvokeRequired and
 * BeginInvoke for marshaling calls onto the window's owning thread, and IWin32Window and
 * IDisposable supply the handle and disposal.
 */
using System;
using System.Windows.Forms;

#nullable enable

namespace Zaldaren.Windows.Forms.Metro
{
    /// <inheritdoc cref="MetroMessageBoxForm" />
    public interface IUnobservedMessageBox : IWin32Window, IDisposable
    {
        event FormClosingEventHandler FormClosing;

        MessageBoxButtons Buttons { get; set; }

        string[]? ButtonText { get; set; }

        bool ControlBox { get; set; }

        DialogResult DialogResult { get; }

        bool InvokeRequired { get; }

        MessageBoxIcon MessageBoxIcon { get; set; }

        string MessageText { get; set; }

        FormStartPosition StartPosition { get; set; }

        string Text { get; set; }

        IAsyncResult BeginInvoke(Delegate method);

        void Close();

        DialogResult ShowDialog(IWin32Window parentWindow);
    }
}
