/*
 * Drives the update marquee's button, whose caption and action depend on whether the desktop app
 * itself has an update. When the latest desktop product is in the UpdateAvailable state, the
 * button uses the Update resource text and installs only that product. Otherwise it uses the
 * UpdateAll text and installs every out-of-date product at once. The caption is recomputed at
 * construction, whenever the product list raises Updated, and whenever a ProductUpdated message
 * arrives. Visibility is set once at construction from the OS bitness and the enterprise
 * overrides.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Doubles;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Common.Deployment;
using static Zaldaren.ThreeSixty.Common.Deployment.ProductMessages;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class UpdateMarqueeButton : AsyncButtonBase, IUpdateMarqueeButton, ILabel
    {
        private readonly IOutOfDateProducts outOfDateProducts;
        private readonly ILatestDesktopProduct latestDesktopProduct;
        private readonly ILogger logger;

        public UpdateMarqueeButton
        (
            IDispatcher dispatcher,
            IProducts products,
            IOutOfDateProducts outOfDateProducts,
            ILatestDesktopProduct latestDesktopProduct,
            ILogger logger,
            IMessageDispatcher messageDispatcher,
            IEnterpriseOverrides enterpriseOverrides,
            IEnvironment environment
        )
        :
            base(dispatcher)
        {
            this.outOfDateProducts = outOfDateProducts;
            this.latestDesktopProduct = latestDesktopProduct;
            this.logger = logger;

            // Neither subscription is stored or disposed here, so both stay attached for as long
            // as their sources live.
            products.Updated += (_, _) => SetText();

            messageDispatcher.GetObservable<ProductUpdated>().Subscribe(_ => SetText());

            // A 32-bit OS hides the button regardless of enterprise settings, and on a 64-bit OS
            // only AreUpdatesDisabled hides it; visibility is never recomputed afterwards.
            if (!environment.Is64BitOperatingSystem)
            {
                Visibility = Visibility.Collapsed;
            }
            else
            {
                Visibility = enterpriseOverrides.AreUpdatesDisabled ? Visibility.Collapsed : Visibility.Visible;
            }

            // This sets the first caption before any event has fired.
            SetText();
        }

        private void SetText()
        {
            Text = latestDesktopProduct.State == ProductState.UpdateAvailable ? Properties.Resources.Update : Properties.Resources.UpdateAll;
        }

        /// <summary>
        /// The state is read again when the button is clicked rather than taken from the caption,
        /// so the action follows the current state.
        /// </summary>
        protected override Task ExecuteAsync(object parameter)
        {
            if (latestDesktopProduct.State == ProductState.UpdateAvailable)
            {
                logger.Information("The desktop app will be updated");
                return latestDesktopProduct.InstallAsync();
            }

            // string.Join lists the products through each one's ToString. ToList starts every
            // install before WhenAll waits, so the installs run concurrently. With no out-of-date
            // products, WhenAll completes at once.
            logger.Information("Update All will update: {OutOfDateProducts}", string.Join(",", outOfDateProducts));
            return Task.WhenAll(outOfDateProducts.Select(product => product.InstallAsync()).ToList());
        }
    }
}
