using System.Windows;
using System.Windows.Media;
using Colors = Zaldaren.Wpf.Colors;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

/// <summary>
/// The brand's accent colors, ring background and logo; ThemeExtensions.Apply puts them into the
/// view resources.
/// </summary>
internal sealed class DefaultTheme : ITheme
{
    public DefaultTheme()
    {
        AccentPrimary = Colors.PictonBlue;
        AccentSecondary = Colors.PictonBlueDark;
        AccentTertiary = Colors.Arsenic;
        BackgroundImage = new RingBackgroundImage();
        // The logo's bottom edge stays at 123 whatever its height.
        LogoMargin = new Thickness(0, Constants.MainViewTopMargin - LogoHeight, 0, 0);
    }

    public Brush AccentPrimary { get; }

    public Brush AccentSecondary { get; }

    public Brush AccentTertiary { get; }

    public IMainViewBackgroundImage BackgroundImage { get; }

    public int LogoHeight => 20;

    public Thickness LogoMargin { get; }

    public string LogoResourceKey => Constants.LogoResourceKey;

    public string PrimaryButtonSkinResourceKey => Constants.PrimaryButtonSkinResourceKey;

    public string SecondaryButtonSkinResourceKey => Constants.SecondaryButtonSkinResourceKey;
}
