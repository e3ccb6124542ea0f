/*
 * Purple-accented theme for the installer's main view. It holds three accent brushes, its own
 * background image, and resource keys built from one prefix. The logo and button skins therefore
 * resolve as PerpetualStorylineLogo, PerpetualStorylinePrimaryButtonSkin and
 * PerpetualStorylineSecondaryButtonSkin.
 */
using System.Windows;
using System.Windows.Media;
using Zaldaren.Wpf;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    internal sealed class PerpetualStorylineTheme : ITheme
    {
        /// <summary>
        /// The brushes are static, so they are created once and shared by every instance of the
        /// theme.
        /// </summary>
        public static readonly Brush Primary = Zaldaren.Wpf.Colors.MakeFrozenBrush(Color.FromRgb(185, 139, 255));
        public static readonly Brush Secondary = Zaldaren.Wpf.Colors.MakeFrozenBrush(Color.FromRgb(135, 88, 208));
        public static readonly Brush Tertiary = Zaldaren.Wpf.Colors.MakeFrozenBrush(Color.FromRgb(143, 127, 209));

        private const string ResourceKeyPrefix = "PerpetualStoryline";

        public PerpetualStorylineTheme()
        {
            this.BackgroundImage = new PerpetualStorylineBackgroundImage();

            // The top margin is 123 minus the logo height, so the logo's bottom edge sits at 123:
            // 123 - 65 = 58.
            this.LogoMargin = new Thickness(
                0,
                123 - this.LogoHeight,
                0,
                0
            );
        }

        public Brush AccentPrimary => Primary;

        public Brush AccentSecondary => Secondary;

        public Brush AccentTertiary => Tertiary;

        public IMainViewBackgroundImage BackgroundImage { get; }

        public int LogoHeight => 65;

        public Thickness LogoMargin { get; }

        public string LogoResourceKey => $"{ResourceKeyPrefix}Logo";

        public string PrimaryButtonSkinResourceKey => $"{ResourceKeyPrefix}PrimaryButtonSkin";

        public string SecondaryButtonSkinResourceKey => $"{ResourceKeyPrefix}SecondaryButtonSkin";
    }
}
