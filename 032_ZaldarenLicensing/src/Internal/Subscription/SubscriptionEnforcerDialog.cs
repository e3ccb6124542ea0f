/*
 * Shows and removes the signed-out prompt. Show creates a new prompt through the factory on the
 * parent window's thread, stores it under a lock, records analytics, blocks in the modal loop and
 * then dismisses it. Dismiss can be called from any thread: it re-posts itself to the prompt's
 * thread, then detaches the closing handler, clears the shared reference, closes and disposes. The
 * closing handler intercepts the sign-in button, keeps the prompt open and starts the sign-in
 * flow, so pressing sign-in never closes the prompt by itself.
 */
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using Zaldaren.Windows.Forms.Metro;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommonResources = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Licensing.Internal.Subscription;

/// <summary>
///   <see cref="ISubscriptionEnforcerDialog" />
/// </summary>
internal sealed class SubscriptionEnforcerDialog : ISubscriptionEnforcerDialog
{
    private readonly ISubscriptionApplication subscriptionApplication;
    private readonly ISignedOutMessageBoxFactory signedOutMessageBoxFactory;
    private readonly IProductLauncher productLauncher;
    private readonly IMessageBox messageBox;
    private readonly IDispatcher dispatcher;
    private readonly ILegacyAnalytics analytics;
    private readonly ISignInLauncher signInLauncher;

    /// <summary>
    /// Reference to the open prompt, shared between Show and Dismiss and guarded by
    /// signedOutMessageBoxLock; null while none is open.
    /// </summary>
    private ISignedOutMessageBox? SignedOutMessageBox { get; set; }

    private readonly object signedOutMessageBoxLock = new();

    public SubscriptionEnforcerDialog(ISubscriptionApplication subscriptionApplication,
                                      ISignedOutMessageBoxFactory signedOutMessageBoxFactory,
                                      IProductLauncher productLauncher,
                                      IMessageBox messageBox,
                                      IDispatcher dispatcher,
                                      ILegacyAnalytics analytics,
                                      ISignInLauncher signInLauncher)
    {
        this.subscriptionApplication = subscriptionApplication;
        this.signedOutMessageBoxFactory = signedOutMessageBoxFactory;
        this.productLauncher = productLauncher;
        this.messageBox = messageBox;
        this.dispatcher = dispatcher;
        this.analytics = analytics;
        this.signInLauncher = signInLauncher;
    }

    /// <inheritdoc />
    public void Show(IWin32Window parentWindow)
    {
        this.dispatcher.Invoke(parentWindow, () =>
                                             {
                                                 lock (this.signedOutMessageBoxLock)
                                                 {
                                                     // Each Show replaces the reference with a new
                                                     // prompt. It is centred on the screen when no parent
                                                     // is given and over the parent otherwise.
                                                     this.SignedOutMessageBox = this.signedOutMessageBoxFactory.Create(Properties.Resources.NotSignedIn,
                                                                                                                       string.Format(Properties.Resources.MustSignInToLandaraToUseX, subscriptionApplication.ProductName),
                                                                                                                       subscriptionApplication.SignedOutButtons,
                                                                                                                       MessageBoxIcon.Warning,
                                                                                                                       parentWindow == null
                                                                                                                           ? FormStartPosition.CenterScreen
                                                                                                                           : FormStartPosition.CenterParent);
                                                     // Attached before the modal loop starts, so even the
                                                     // first sign-in press is intercepted.
                                                     this.SignedOutMessageBox.FormClosing += this.SignedOutMessageBoxOnFormClosing;
                                                 }

                                                 // Recorded once per Show, before the prompt blocks.
                                                 this.analytics.Track("sign-in-dialog-shown", null);

                                                 // Modal dialog
                                                 this.SignedOutMessageBox?.ShowDialog(parentWindow);

                                                 // Runs after the modal loop returns. If another
                                                 // thread has already dismissed the prompt, the
                                                 // reference is null and this returns at once.
                                                 Dismiss();
                                             });
    }

    /// <inheritdoc />
    public void Dismiss()
    {
        lock (this.signedOutMessageBoxLock)
        {
            if (this.SignedOutMessageBox is not {} messageBox)
            {
                return;
            }

            // When called from a worker thread, such as after a sign-in in another process, the
            // call is re-posted without waiting to the prompt's thread and returns; the re-posted
            // Dismiss repeats these checks there.
            if (messageBox.InvokeRequired)
            {
                messageBox.BeginInvoke(new MethodInvoker(Dismiss));

                return;
            }

            // Detached first so that Close is not cancelled by the handler when the box still
            // holds a sign-in result.
            messageBox.FormClosing -= this.SignedOutMessageBoxOnFormClosing;
            // Cleared before Close, so when ShowDialog in Show unblocks, Show's own Dismiss finds
            // nothing left to do.
            SignedOutMessageBox = null;

            messageBox.Close();
            messageBox.Dispose();
        }
    }

    private void SignedOutMessageBoxOnFormClosing(object? sender, FormClosingEventArgs eventArgs)
    {
        // Only a close with OK or Yes, meaning sign in, is intercepted; any other result lets the
        // prompt close normally.
        if (sender is not IUnobservedMessageBox { DialogResult: DialogResult.OK or DialogResult.Yes } messageBox) return;

        // Cancelling the close keeps the modal loop running while sign-in proceeds. The prompt
        // later closes when a sign-in change calls Dismiss.
        eventArgs.Cancel = true;
        LaunchSignInFlow(messageBox);
    }

    private void LaunchSignInFlow(IWin32Window signedOutMessageBox)
    {
        // Uses the sign-in launcher when that feature is available; otherwise it launches the
        // desktop product, and an error box appears only if that launch reports failure.
        if (Features.StorylineSignIn.IsAvailable())
        {
            this.signInLauncher.BeginSignIn();
        }
        else if (this.productLauncher.Launch(Product.DesktopApp, "", Architecture.X86))
        {
            return;
        }
        else // error handling
        {
            // The signed-out prompt owns the error box, so the error appears above it.
            this.messageBox.Show(signedOutMessageBox,
                                 string.Format(CommonResources.OpenFailureFormat, CommonResources.LandaraDesktopApp),
                                 CommonResources.OpenFailure,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Error);
        }
    }
}
