/*
 * Exit command that refuses to run while any product is installing or uninstalling; otherwise it
 * cancels all foreground downloads and then exits the application. It raises CanExecuteChanged
 * whenever a ProductUpdated message arrives, so bound controls query CanExecute again as installs
 * start and finish.
 */
using System;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using System.Threading.Tasks;

using static System.ObservableExtensions;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ApplicationExitCommand : IApplicationExitCommand
    {
        private readonly IApplication application;
        private readonly IProducts products;

        public event EventHandler CanExecuteChanged;

        public ApplicationExitCommand(IApplication application, IProducts products, IMessageDispatcher messageDispatcher)
        {
            this.application = application;
            this.products = products;

            messageDispatcher.GetObservable<ProductMessages.ProductUpdated>().Subscribe(_ => NotifyCanExecuteChanged());
        }

        public bool CanExecute(object parameter)
        {
            return !products.IsAnyProductInstallingOrUninstalling;
        }

        /// <summary>
        /// Execute returns void, so the work is passed to ExecuteAsync, which other callers can
        /// await.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter).ConfigureAwait(false);
        }

        public async Task ExecuteAsync(object parameter)
        {
            // Checked again here because ExecuteAsync can be called directly, without a prior
            // CanExecute check.
            if (!CanExecute(null))
            {
                return;
            }

            // Cancellation is awaited first, so Exit runs only after foreground downloads have
            // been cancelled.
            await products.CompletelyCancelAllForegroundDownloadsAsync().ConfigureAwait(false);

            application.Exit();
        }

        private void NotifyCanExecuteChanged()
        {
            OnCanExecuteChanged(EventArgs.Empty);
        }

        private void OnCanExecuteChanged(EventArgs args)
        {
            CanExecuteChanged?.Invoke(this, args);
        }
    }
}
