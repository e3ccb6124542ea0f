using System;
using System.Reactive.Linq;
using System.Windows.Forms;
using Zaldaren.ErrorReporting;
using Zaldaren.Model;
using Zaldaren.Resources;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Provides a default implementation of the <see cref="IDesktopServiceConnectionMessageHandler" /> interface
/// </summary>
/// <seealso cref="IDesktopServiceConnectionMessageHandler" />
public class DesktopServiceConnectionMessageHandler : IDesktopServiceConnectionMessageHandler
{
    /// <summary>
    /// Resolved lazily and only once. It stays null when no ISplash is registered, so every use
    /// must tolerate null.
    /// </summary>
    private readonly Lazy<ISplash> splash;
    private readonly ILinkMessageBox linkMessageBox;

    /// <summary>
    /// Gets the parent window
    /// </summary>
    protected virtual IWin32Window ParentWindow => null;

    /// <summary>
    /// Initializes a new instance of the <see cref="DesktopServiceConnectionMessageHandler" /> class.
    /// </summary>
    /// <param name="resolver">The dependency injection resolver</param>
    /// <param name="linkMessageBox">The message box instance used to display the error message</param>
    public DesktopServiceConnectionMessageHandler(IResolver resolver, ILinkMessageBox linkMessageBox)
    {
        this.linkMessageBox = linkMessageBox;

        splash = new Lazy<ISplash>(() =>
        {
            // Checking registration first avoids a resolve failure in hosts that show no splash
            // screen.
            if (!resolver.IsRegistered<ISplash>())
            {
                return null;
            }

            return resolver.Resolve<ISplash>();
        });
    }

    /// <summary>
    /// Displays the specified status
    /// </summary>
    /// <param name="status">The status</param>
    public void DisplayStatus(string status)
    {
        var splashStrong = splash.Value;
        splashStrong?.UpdateStatus(status);
    }

    /// <summary>
    /// Displays the error.
    /// </summary>
    /// <param name="title">The title.</param>
    /// <param name="linkErrorText">The text used to describe the error, including a support link</param>
    /// <param name="plainErrorText">The text used to describe the error, without a support link</param>
    public void DisplayError(string title, string linkErrorText, string plainErrorText)
    {
        // Hides the splash first so it cannot sit on top of the modal error box.
        splash.Value?.Hide();

        // Only the linked error text is shown; plainErrorText is not used here.
        linkMessageBox.Show(ParentWindow, linkErrorText, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }
}
