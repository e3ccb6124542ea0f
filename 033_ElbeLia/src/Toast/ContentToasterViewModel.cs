/*
 * Drives a content toaster from persistent toasts. Each change event shows the popped persistent
 * toast, dismissing any current one first, and arms the shared timer unless the toast is an
 * app-update toast. Manual and automatic dismissal both slide the view down, wait the animation
 * length, and run the toast's OnDismiss callback. Toast is then cleared only if no newer toast
 * replaced it in the meantime.
 */
using Zaldaren;
using System;
using System.Threading.Tasks;
using System.Timers;
using Zaldaren.Wpf;
using Zaldaren.Toast;
using Serilog;
using Zaldaren.Resources;

namespace ElbeLia.Toast
{
    /// <summary>
    /// Manages content toasts.
    /// </summary>
    public class ContentToasterViewModel : ToasterBaseViewModel
    {
        private readonly ContentToaster toaster;

        /// <summary>
        /// Initializes a new instance of the ContentToasterViewModel class.
        /// </summary>
        /// <param name="toaster">The view to manage.</param>
        public ContentToasterViewModel(ContentToaster toaster)
        {
            this.toasterService.PersistentToastChanged += (_, _) =>
            {
                this.jtf.RunAsync(this.ShowToastAsync).Forget();
            };
            this.toaster = toaster;
            this.ClickCommand = new Command(() =>
            {
                // Dismissal starts without being awaited, so the action runs while the toaster is
                // still sliding down.
                this.DismissAsync().Forget();
                this.Toast.Action?.Invoke();
            });

            this.DismissCommand = new AsyncCommand(this.DismissAsync);
            this.timer.Elapsed += (_, _) =>
            {
                this.jtf.RunAsync(this.DismissAutomaticallyAsync).Forget();
            };
        }

        private async Task DismissAsync()
        {
            var onDismiss = this.Toast?.OnDismiss;
            var dismissed = this.Toast;
            this.toaster.GoDown();
            await Task.Delay(ContentToaster.MoveDuration).ConfigureAwait(true);
            onDismiss?.Invoke();
            // The identity check stops an older dismissal from clearing a toast that was shown
            // during the 750 ms wait.
            if (this.Toast == dismissed)
            {
                this.Toast = null;
            }
        }

        private async Task DismissAutomaticallyAsync()
        {
            var onDismiss = this.Toast?.OnDismiss;
            var dismissed = this.Toast;
            // The timer is stopped first so it does not fire again. The work then moves to the
            // main thread before touching the view.
            this.timer.Stop();
            await this.jtf.SwitchToMainThreadAsync();
            this.toaster.GoDown();
            await Task.Delay(ContentToaster.MoveDuration).ConfigureAwait(true);
            onDismiss?.Invoke();
            if (this.Toast == dismissed)
            {
                this.Toast = null;
            }
        }

        private async Task ShowToastAsync()
        {
            this.timer.Stop();
            await this.jtf.SwitchToMainThreadAsync();

            if (this.Toast != null)
            {
                this.toaster.GoDown();
                await Task.Delay(ContentToaster.MoveDuration).ConfigureAwait(true);
            }

            this.Toast = this.toasterService.PoppedPersistentToast;
            if (this.Toast != null)
            {
                this.toaster.GoUp();
                // App-update toasts stay up until dismissed; other toasts hide after their
                // Duration, which the timer reads as milliseconds.
                if (this.Toast.Type != ToastType.AppUpdate)
                {
                    this.timer.Interval = this.Toast.Duration;
                    this.timer.Start();
                }
            }
        }
    }
}
