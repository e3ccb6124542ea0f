using Zaldaren.Licensing.Properties;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Windows.Forms;

namespace Zaldaren.Licensing;

/// <summary>
///   Contract to expose the concept of a message box.
/// </summary>
public interface ISignedOutMessageBox : IWin32Window, IDisposable
{
    /// <summary>
    ///   The dialog box return value (sometimes also called dialog result), which is returned to the
    ///   application's parent form (when a form invokes the <see cref="ShowDialog" /> method to show it
    ///   as a modal dialog box).
    /// </summary>
    SignedOutDialogResult DialogResult { get; }

    /// <summary>
    ///   Gets a value indicating whether the caller must call an invoke method when making method calls to
    ///   the control because the caller is on a different thread than the one the control was created on.
    /// </summary>
    bool InvokeRequired { get; }

    /// <summary>
    ///   Executes the specified delegate asynchronously on the thread the underlying control's
    ///   underlying handle was created on.
    /// </summary>
    /// <param name="method"></param>
    /// <returns></returns>
    IAsyncResult BeginInvoke(Delegate method);

    /// <summary>
    ///   Forces the form and any controls managed by it to close.
    /// </summary>
    void Close();

    /// <summary>
    ///   Shows the underlying message box as a modal dialog with the mode in which another form waits for user input.
    /// </summary>
    /// <param name="parentWindow">
    ///   An <see cref="IWin32Window" />  that represents the owner of the modal message box.
    /// </param>
    /// <returns></returns>
    SignedOutDialogResult ShowDialog(IWin32Window parentWindow);

    /// <summary>
    ///   This event occurs immediately before the form closes.
    /// </summary>
    event FormClosingEventHandler FormClosing;
}
