/*
 * Adapts the shared product progress bar to the latest desktop product. It passes the product and
 * the message dispatcher to the base class unchanged.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class LatestDesktopProductProgressBar : ProductProgressBar, ILatestDesktopProductProgressBar
    {
        public LatestDesktopProductProgressBar(ILatestDesktopProduct product, IMessageDispatcher messageDispatcher)
            : base(product, messageDispatcher)
        {

        }
    }
}
