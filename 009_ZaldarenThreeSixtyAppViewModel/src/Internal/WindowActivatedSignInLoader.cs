/*
 * Starts sign-in the first time the application window is active. Start merges one immediate tick
 * with every active-state change, so a window that is already active triggers sign-in at once.
 * After the first sign-in, every later tick is ignored.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class WindowActivatedSignInLoader : IDisposable, IWindowActivatedSignInLoader
    {
        private IDisposable? isActiveSubscription;
        private bool signInStarted;
        private readonly IApplicationState applicationState;
        private readonly IWindow window;

        public WindowActivatedSignInLoader(IApplicationState applicationState, IWindow window)
        {
            this.applicationState = applicationState;
            this.window = window;
        }

        public void Dispose()
        {
            isActiveSubscription?.Dispose();
        }

        public void Start()
        {
            // Start may run only once; a second call throws InvalidOperationException, even after
            // Dispose, because Dispose does not reset the field.
            if (isActiveSubscription != null)
            {
                throw new InvalidOperationException();
            }

            isActiveSubscription = Observable.Merge
            (
                Observable.Return(Unit.Default),
                window.WhenIsActiveChanged.Select(_ => Unit.Default)
            )
            .Subscribe(_ =>
            {
                // Ticks that arrive while the window is inactive are skipped, so sign-in waits for
                // the first activation.
                if (!window.IsActive || signInStarted)
                {
                    return;
                }

                // The flag makes sign-in run only once; disposing inside the handler ends the subscription
                // when it has already been assigned. The sign-in task is not awaited.
                signInStarted = true;
                isActiveSubscription?.Dispose();
                applicationState.SignInAsync("DesktopApp started");
            });
        }
    }
}
