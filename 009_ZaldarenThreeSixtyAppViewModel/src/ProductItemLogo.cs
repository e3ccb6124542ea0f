/*
 * Base for product logos: each subclass passes one color, which LogoColor keeps read-only from
 * construction onward.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    using System.Windows.Media;

    public abstract class ProductItemLogo : IProductItemLogo
    {
        public Color LogoColor { get; }

        protected ProductItemLogo(Color logoColor)
        {
            LogoColor = logoColor;
        }
    }
}
