/*
 * Gives a product item logo that always uses the PeekBlue color.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    using Zaldaren.Wpf;

    public class PeekProductItemLogo : ProductItemLogo
    {
        public PeekProductItemLogo()
            : base(Colors.PeekBlue)
        {
        }
    }
}
