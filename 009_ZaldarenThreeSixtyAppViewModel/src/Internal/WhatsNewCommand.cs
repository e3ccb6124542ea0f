/*
 * Navigates to one product family's What's New URL, which is looked up once at construction; a
 * family missing from the map throws.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class WhatsNewCommand : NavigateToUrlCommand
    {
        public WhatsNewCommand(IUrlHandler urlHandler, IUrls urls, ProductFamily productFamily)
        :
            base(urlHandler, urls.WhatsNew[productFamily])
        {
        }
    }
}
