/*
 * Builds a URL-navigation command whose target is the About address looked up for the given
 * product family.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Zaldaren.Model;
    using Zaldaren.ThreeSixty.Design.ViewModel;

    internal sealed class AboutCommand : NavigateToUrlCommand
    {
        public AboutCommand(IUrlHandler urlHandler, IUrls urls, ProductFamily productFamily)
            : base(urlHandler, urls.About[productFamily])
        {
        }
    }
}
