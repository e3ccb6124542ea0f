/*
 * Wraps a themed message box as the signed-out prompt. It sets the title, text, icon and start
 * position, chooses a two-button layout and captions from the buttons value, and turns the
 * WinForms dialog result into a sign-in, exit or cancel choice. After Dispose the members fall
 * back instead of failing: properties return defaults, event wiring and Close do nothing, and
 * ShowDialog returns Cancel. BeginInvoke alone still requires the box to exist.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Windows.Forms;

namespace Zaldaren.Licensing.Internal.Subscription;

/// <summary>
///   <see cref="IUnobservedMessageBox" />
/// </summary>
internal sealed class SignedOutMessageBox : ISignedOutMessageBox
{
    /// <summary>
    /// Each layout maps to a standard button pair whose results TranslateDialogResult understands.
    /// The first button yields Yes or OK, both meaning sign in. The second yields No for
    /// SignInExit, giving Exit, or Cancel for SignInCancel, giving Cancel.
    /// </summary>
    private readonly IReadOnlyDictionary<SignedOutMessageBoxButtons, MessageBoxButtons> buttonMap = new Dictionary<SignedOutMessageBoxButtons, MessageBoxButtons>
    {
        { SignedOutMessageBoxButtons.SignInExit, MessageBoxButtons.YesNo },
        { SignedOutMessageBoxButtons.SignInCancel, MessageBoxButtons.OKCancel }
    };

    /// <summary>
    /// The captions replace the standard ones in the same order. A buttons value missing from
    /// either map makes the constructor's lookup throw KeyNotFoundException.
    /// </summary>
    private readonly IReadOnlyDictionary<SignedOutMessageBoxButtons, string[]> buttonTextMap = new Dictionary<SignedOutMessageBoxButtons, string[]>
    {
        { SignedOutMessageBoxButtons.SignInExit, [Properties.Resources.SignIn, Properties.Resources.Exit] },
        { SignedOutMessageBoxButtons.SignInCancel, [Properties.Resources.SignIn, Properties.Resources.Cancel] }
    };

    private IUnobservedMessageBox? MessageBox { get; set; }

    /// <summary>
    /// Handlers are attached straight to the wrapped box, so adding or removing one after Dispose
    /// is silently ignored.
    /// </summary>
    public event FormClosingEventHandler FormClosing
    {
        add
        {
            if (MessageBox != null)
            {
                MessageBox.FormClosing += value;
            }
        }
        remove
        {
            if (MessageBox != null)
            {
                MessageBox.FormClosing -= value;
            }
        }
    }

    /// <inheritdoc />
    public SignedOutDialogResult DialogResult
    {
        // A missing box reads as Cancel, which translates to Cancel.
        get => TranslateDialogResult(MessageBox?.DialogResult ?? System.Windows.Forms.DialogResult.Cancel);
    }

    /// <inheritdoc />
    public IntPtr Handle
    {
        // Returns IntPtr.Zero once the box has been released.
        get => MessageBox?.Handle ?? IntPtr.Zero;
    }

    /// <inheritdoc />
    public bool InvokeRequired
    {
        // Reports false after Dispose, so a caller such as Dismiss goes ahead on its own thread.
        get => MessageBox?.InvokeRequired ?? false;
    }

    public SignedOutMessageBox(IUnobservedMessageBox messageBox,
                               string text,
                               string messageText,
                               SignedOutMessageBoxButtons buttons,
                               MessageBoxIcon icon,
                               FormStartPosition startPosition)
    {
        MessageBox = messageBox;
        MessageBox.ControlBox = false;
        MessageBox.Text = text;
        MessageBox.MessageText = messageText;
        MessageBox.Buttons = this.buttonMap[buttons];
        MessageBox.ButtonText = this.buttonTextMap[buttons];
        MessageBox.MessageBoxIcon = icon;
        MessageBox.StartPosition = startPosition;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Only a concrete UnobservedMessageBox that is not yet disposed gets disposed here; any
        // other implementation is just released by clearing the reference.
        if (MessageBox is UnobservedMessageBox { IsDisposed: false })
        {
            MessageBox.Dispose();
        }
        // Clearing the reference is what switches the other members to their fallback behaviour.
        MessageBox = null;
    }

    /// <inheritdoc />
    public IAsyncResult BeginInvoke(Delegate method)
    {
        // Unlike the other members there is no fallback here, so callers must use it while the box
        // still exists.
        return MessageBox!.BeginInvoke(method);
    }

    /// <inheritdoc />
    public void Close()
    {
        MessageBox?.Close();
    }

    /// <inheritdoc />
    public SignedOutDialogResult ShowDialog(IWin32Window parentWindow)
    {
        // Returns Cancel once the box has been disposed, so a dismissed prompt is never shown again.
        if (MessageBox == null) return SignedOutDialogResult.Cancel;

        if (parentWindow is Form
            {
                WindowState: FormWindowState.Minimized
            } parentForm)
        {
            // A minimized owner is restored first so that the modal box is shown over a visible
            // window.
            parentForm.WindowState = FormWindowState.Normal;
        }

        // Blocks until the box closes. Because the result is translated, a result outside the
        // mapped set throws rather than returning.
        return TranslateDialogResult(MessageBox.ShowDialog(parentWindow));
    }

    /// <summary>
    /// Maps OK or Yes to SignIn, None or No to Exit, and Cancel to Cancel. Any other result throws.
    /// </summary>
    private static SignedOutDialogResult TranslateDialogResult(DialogResult dialogResult)
    {
        // For example, a SignInExit box closed with its second button returns No, which maps to
        // Exit, while a SignInCancel box returns Cancel. Abort, Retry or Ignore reach the default
        // branch and throw.
        switch (dialogResult)
        {
            case System.Windows.Forms.DialogResult.OK:
            case System.Windows.Forms.DialogResult.Yes:
            {
                return SignedOutDialogResult.SignIn;
            }
            case System.Windows.Forms.DialogResult.None:
            case System.Windows.Forms.DialogResult.No:
            {
                return SignedOutDialogResult.Exit;
            }
            case System.Windows.Forms.DialogResult.Cancel:
            {
                return SignedOutDialogResult.Cancel;
            }
            default:
            {
                throw new ArgumentOutOfRangeException(nameof(dialogResult), dialogResult, "Unexpected dialog result!");
            }
        }
    }
}
