using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Bootstrapper.Application.ViewModels;

/// <summary>
/// Resource keys name entries looked up in resources. Their defaults are in Constants.
/// </summary>
internal interface ITheme
{
    Brush AccentPrimary { get; }

    Brush AccentSecondary { get; }

    Brush AccentTertiary { get; }

    IMainViewBackgroundImage BackgroundImage { get; }

    int LogoHeight { get; }

    Thickness LogoMargin { get; }

    string LogoResourceKey { get; }

    string PrimaryButtonSkinResourceKey { get; }

    string SecondaryButtonSkinResourceKey { get; }
}
