/*
 * Fixed theme of accent brushes, a ring background and logo settings; ThemeExtensions.Apply copies
 * its brush properties and resource keys into a resource dictionary.
 */
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    using Wpf;

    internal sealed class DefaultTheme : ITheme
    {
        private const string ThreeSixtyLogoResourceKey = "ZaldarenThreeSixtyLogo";

        public Brush AccentPrimary { get; }

        public Brush AccentSecondary { get; }

        public Brush AccentTertiary { get; }

        public IMainViewBackgroundImage BackgroundImage { get; }

        public int LogoHeight => 20;

        public Thickness LogoMargin { get; }

        public string LogoResourceKey => ThreeSixtyLogoResourceKey;

        public string PrimaryButtonSkinResourceKey => "PrimaryButtonSkin";

        public string SecondaryButtonSkinResourceKey => "SecondaryButtonSkin";

        public DefaultTheme()
        {
            AccentPrimary = Colors.PictonBlue;
            AccentSecondary = Colors.PictonBlueDark;
            AccentTertiary = Colors.Arsenic;
            BackgroundImage = new RingBackgroundImage();
            // The top margin shrinks as the logo grows, so the logo's bottom stays at 123: with a
            // height of 20 the top margin is 103.
            LogoMargin = new Thickness(0, 123 - LogoHeight, 0, 0);
        }
    }
}
