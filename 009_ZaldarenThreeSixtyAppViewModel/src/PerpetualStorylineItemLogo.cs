/*
 * Gives a product item logo with a fixed, fully transparent System.Windows.Media color.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    using System.Windows.Media;

    public class PerpetualStorylineItemLogo : ProductItemLogo
    {
        public PerpetualStorylineItemLogo()
            : base(Colors.Transparent)
        {
        }
    }
}
