using System.Windows;
using Zaldaren.ThreeSixty.Model;
using ProductFamily = Zaldaren.Model.ProductFamily;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The logo of a desktop product: Peek's and the perpetual Storyline's own logos, the other
/// products' letters on their colours.
/// </summary>
internal sealed class ProductItemLogoFactory : IProductItemLogoFactory
{
    public IProductItemLogo Create(IProduct product) => product.Family switch
    {
        ProductFamily.Peek => new PeekProductItemLogo(),
        ProductFamily.Storyline when product.Channel == ProductChannel.Perpetual => new PerpetualStorylineItemLogo(),
        ProductFamily.Storyline => new LetterProductItemLogo("sl", Wpf.Colors.StorylineMauve, new Thickness(0)),
        ProductFamily.Studio => new LetterProductItemLogo("st", Wpf.Colors.StudioRed, new Thickness(0)),
        ProductFamily.Replay => new LetterProductItemLogo("rp", Wpf.Colors.ReplayPurple, new Thickness(0)),
        _ => new LetterProductItemLogo(string.Empty, Wpf.Colors.PictonBlueDarkColor, new Thickness(0))
    };
}
