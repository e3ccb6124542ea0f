/*
 * Drives the toaster view from ordinary toasts. Each ToastChanged event takes the popped toast,
 * slides out any toast already shown, slides the new one up and starts the timer with its
 * duration. Clicking dismisses the toast and runs its action. The dismiss command or timer expiry
 * slides the view down and, after the 500 ms animation, clears Toast unless a newer toast has
 * taken its place.
 */
using Zaldaren;
using System;
using System.Threading.Tasks;
using System.Timers;
using Zaldaren.Toast;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.Toast
{
    /// <summary>
    /// Manages toasts.
    /// </summary>
    public class ToasterViewModel : ToasterBaseViewModel
    {
        private readonly Toaster toaster;

        /// <summary>
        /// Gets the icon type.
        /// </summary>
        public IconType IconType => this.Toast?.Type switch
        {
            ToastType.Info => IconType.Info,
            ToastType.Success => IconType.CheckCircle,
            ToastType.Error => IconType.TriangleExclamation,
            ToastType.Cloud => IconType.Cloud,
            _ => IconType.None,
        };
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ToasterViewModel"/> class.
        /// </summary>
        /// <param name="toaster">The view to manage.</param>
        public ToasterViewModel(Toaster toaster)
        {
            this.toasterService.ToastChanged += (_, _) =>
            {
                // Showing runs through the joinable task factory without being awaited;
                // ShowToastAsync itself switches to the main thread.
                this.jtf.RunAsync(this.ShowToastAsync).Forget();
            };
            this.toaster = toaster;
            this.ClickCommand = new Command(() =>
            {
                this.DismissAsync().Forget();
                // DismissAsync clears Toast only after its delay, so the action still sees the
                // clicked toast.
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
            var dismissed = this.Toast;
            this.toaster.GoDown();
            await Task.Delay(Toaster.MoveDuration).ConfigureAwait(true);
            if (this.Toast == dismissed)
            {
                this.Toast = null;
            }
        }

        private async Task DismissAutomaticallyAsync()
        {
            this.timer.Stop();
            await this.jtf.SwitchToMainThreadAsync();
            // The toast is captured after the thread switch, so the identity check below compares
            // against the toast actually hidden.
            var dismissed = this.Toast;
            this.toaster.GoDown();
            await Task.Delay(Toaster.MoveDuration).ConfigureAwait(true);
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
                await Task.Delay(Toaster.MoveDuration).ConfigureAwait(true);
            }

            this.Toast = this.toasterService.PoppedToast;
            if (this.Toast != null)
            {
                this.toaster.GoUp();
                // Every toast here arms the timer, app-update ones included; the base class pauses
                // the timer on hover only for non-app-update toasts.
                this.timer.Interval = this.Toast.Duration;
                this.timer.Start();
            }
        }
    }
}
