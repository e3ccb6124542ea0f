using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Base of the product rows that are not installed desktop products: a name, a logo and the
    /// row's button.
    /// </summary>
    internal abstract class ProductItem : IProductItem
    {
        protected ProductItem(string name, IProductItemLogo productItemLogo, IButton button)
        {
            Name = name;
            ProductItemLogo = productItemLogo;
            Button = button;
        }

        public IButton Button { get; }

        public string Name { get; }

        public IProductItemLogo ProductItemLogo { get; }
    }
}
