/*
 * Reduces a product logo to a single WPF colour, LogoColor.
 */
using System.Windows.Media;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IProductItemLogo
{
    System.Windows.Media.Color LogoColor { get; }
}
