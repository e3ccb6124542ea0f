/*
 * A label that follows the latest desktop product's download and install. It shows a status line
 * while an update is pending, downloading, downloaded or installing, and collapses otherwise. It
 * listens for ProductUpdated messages about that product and works out visibility and text again
 * from its state. It also exposes the product's progress bar, the progress image and a header for
 * the view.
 */
using System;
using System.Windows;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using System.Reactive.Linq;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class UpdateAppProgressLabel : LabelBase, IUpdateAppProgressLabel
    {
        private readonly ILatestDesktopProduct latestDesktopProduct;
        private readonly ILatestDesktopProductProgressBar latestDesktopProductProgressBar;
        private readonly IUpdateAppProgressImage progressImage;

        public Wpf.ViewModel.IProgressBar ProgressBar => latestDesktopProductProgressBar;

        public IMultiDpiImageSelector MarqueeImage => progressImage;

        public IHeader Header { get; }

        public UpdateAppProgressLabel(ILatestDesktopProduct latestDesktopProduct, ILatestDesktopProductProgressBar latestDesktopProductProgressBar, IUpdateAppProgressImage progressImage, IHeader header, IMessageDispatcher messageDispatcher)
        {
            this.latestDesktopProduct = latestDesktopProduct;
            this.latestDesktopProductProgressBar = latestDesktopProductProgressBar;
            this.progressImage = progressImage;
            this.Header = header;
            // Only messages whose product equals the latest desktop product trigger a refresh, and
            // all others are filtered out.
            messageDispatcher.GetObservable<ProductMessages.ProductUpdated>()
                .Where(message => message.Product.Equals(latestDesktopProduct))
                .Subscribe(_ =>
                {
                    ProductUpdated();
                });

            // Runs once at construction, so the label reflects the current state before any
            // message arrives.
            ProductUpdated();
        }

        private void ProductUpdated()
        {
            SetVisibility();
            SetText();
        }

        private void SetVisibility()
        {
            switch (latestDesktopProduct.State)
            {
                case ProductState.Unknown:
                case ProductState.NotInstalled:
                case ProductState.InstallCanceled:
                case ProductState.InstallComplete:
                case ProductState.None:
                    Visibility = Visibility.Collapsed;
                    break;
                case ProductState.InstallPending:
                case ProductState.Downloading:
                case ProductState.Downloaded:
                case ProductState.Installing:
                    Visibility = Visibility.Visible;
                    break;
                default:
                    // A state not listed here throws, so adding a ProductState member means
                    // updating both this switch and SetText.
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        private void SetText()
        {
            switch(latestDesktopProduct.State)
            {
                case ProductState.InstallPending:
                    Text = Properties.Resources.WaitingToDownloadAppDotDotDot;
                    break;
                case ProductState.Downloading:
                    Text = Properties.Resources.DownloadingAppDotDotDot;
                    break;
                case ProductState.Downloaded:
                // A finished download and a running install both show the waiting-to-install text.
                case ProductState.Installing:
                    Text = Properties.Resources.WaitingToInstallAppDotDotDot;
                    break;
                case ProductState.Unknown:
                case ProductState.NotInstalled:
                case ProductState.InstallCanceled:
                case ProductState.InstallComplete:
                case ProductState.None:
                    // In these states Text keeps its last value, while SetVisibility collapses the
                    // label.
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
