/*
 * Groups the brushes, background image, logo sizing and resource keys a UI theme supplies; the key
 * properties name resources looked up elsewhere. BackgroundImage also picks its bitmap by DPI.
 */
using System.Windows;
using System.Windows.Media;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal interface ITheme
{
    Brush AccentPrimary { get; }
    Brush AccentSecondary { get; }
    Brush AccentTertiary { get; }

    IMainViewBackgroundImage BackgroundImage { get; }

    /// <summary>
    /// Height of the logo image, applied together with LogoMargin when it is placed.
    /// </summary>
    int LogoHeight { get; }

    Thickness LogoMargin { get; }

    string LogoResourceKey { get; }

    string PrimaryButtonSkinResourceKey { get; }

    string SecondaryButtonSkinResourceKey { get; }
}
