namespace ElbeLia.Internal.SignIn;

using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Design.Properties;
using Zaldaren.Licensing;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Serilog;

/// <summary>
/// Starts Storyline's browser sign-in in the background and, when it succeeds,
/// activates the main Storyline window.
/// </summary>
public sealed class StorylineSignInLauncher : ISignInLauncher
{
    private readonly IStorylineOidcSignInService signInService;
    private readonly IMessageBox messageBox;
    private readonly IStorylineMainWindowActivator mainWindowActivator;
    private readonly JoinableTaskFactory jtf;
    private readonly ILogger logger;

    // Swapped with Interlocked. Lets a sign-in start while another is still awaiting its result;
    // the newer attempt cancels the older one.
    private CancellationTokenSource activeSignInCts;

    public StorylineSignInLauncher(
        IStorylineOidcSignInService signInService,
        IMessageBox messageBox,
        IStorylineMainWindowActivator mainWindowActivator,
        JoinableTaskFactory jtf,
        ILogger logger)
    {
        this.signInService = signInService;
        this.messageBox = messageBox;
        this.mainWindowActivator = mainWindowActivator;
        this.jtf = jtf;
        this.logger = logger;
    }

    /// <summary>
    /// Starts a fresh browser sign-in and cancels any attempt still in flight.
    /// </summary>
    public void BeginSignIn() =>
        this.RunSignInAsync((service, token) => service.SignInWithBrowserAsync(token));

    /// <summary>
    /// Tries to finish sign-in from the callback URL first, and falls back to a fresh browser
    /// sign-in when that yields no signed-in session.
    /// </summary>
    public void TryResumeFromCallbackUrl(string callbackUrl) =>
        this.RunSignInAsync(async (service, token) =>
        {
            ISession session = await service.ResumeFromCallbackUrlAsync(callbackUrl, token).ConfigureAwait(false);
            if (session?.SignInResult?.IsSignedIn == true)
            {
                return session;
            }

            this.logger.Information("Could not resume Storyline sign-in from callback URL; starting fresh sign-in");

            // Reuses the same token, so a newer attempt also cancels this fallback.
            return await service.SignInWithBrowserAsync(token).ConfigureAwait(false);
        });

    private void RunSignInAsync(Func<IStorylineOidcSignInService, CancellationToken, Task<ISession>> runAsync)
    {
        // Supersede any in-flight attempt and start a new one on its own cancellation source.
        var cts = new CancellationTokenSource();
        CancellationTokenSource previous = Interlocked.Exchange(ref this.activeSignInCts, cts);
        if (previous != null)
        {
            try
            {
                // Cancel can race with the older attempt's finally block disposing the source,
                // hence the ObjectDisposedException catch.
                previous.Cancel();
                this.logger.Information("Storyline sign-in restarted; previous attempt canceled");
            }
            catch (ObjectDisposedException)
            {
                // The previous attempt already finished and cleaned up its source.
            }
        }

        // Fire-and-forget: every failure is caught and logged inside, so nothing escapes the
        // forgotten task.
        JoinableTaskExtensions.Forget(this.jtf.RunAsync(async () =>
        {
            try
            {
                // The token is captured from this attempt's own source, so a later swap of the
                // shared field cannot redirect it.
                ISession session = await runAsync(this.signInService, cts.Token).ConfigureAwait(false);

                if (session?.SignInResult?.IsSignedIn == true)
                {
                    await this.mainWindowActivator.ActivateAsync().ConfigureAwait(false);
                }
                else
                {
                    this.logger.Warning(
                        "Storyline sign-in did not produce a signed-in session ({SignInResult})",
                        session?.SignInResult);
                    await this.ShowSignInFailedMessageAsync().ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                this.logger.Information("Storyline sign-in canceled");
            }
            catch (Exception ex)
            {
                this.logger.Error(ex, "Storyline sign-in failed");
                await this.ShowSignInFailedMessageAsync().ConfigureAwait(false);
            }
            finally
            {
                // Only release the shared source if it is still ours; a newer attempt may have
                // superseded this one already.
                Interlocked.CompareExchange(ref this.activeSignInCts, null, cts);
                // Always disposed, even when superseded; the catch around Cancel covers a newer
                // attempt touching it late.
                cts.Dispose();
            }
        }).Task);
    }

    // Always switches to the main thread before showing UI.
    private async Task ShowSignInFailedMessageAsync()
    {
        // Continuations above use ConfigureAwait(false), so this may start on a pool thread; the
        // message box needs the UI thread.
        await this.jtf.SwitchToMainThreadAsync();
        this.messageBox.Show(
            Resources.AccountSignInFailedMessage,
            Resources.AccountSignInFailedCaption,
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Error);
    }
}
