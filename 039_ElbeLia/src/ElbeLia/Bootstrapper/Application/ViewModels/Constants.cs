/*
 * Keeps shared resource key names and the main view's top margin in one place.
 */
namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal static class Constants
{
    public const string LogoResourceKey = "Logo";
    public const string PrimaryButtonSkinResourceKey = "PrimaryButtonSkin";
    public const string SecondaryButtonSkinResourceKey = "SecondaryButtonSkin";

    public const int MainViewTopMargin = 123;
}
