/*
 * Groups the main page's parts: four marquee banners, the product lists, the header and the
 * other-versions dialog.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IMainPage
{
    IMarquee UpdateMarquee { get; }

    IInstallErrorMarquee InstallErrorMarquee { get; }

    IProductItems ProductItems { get; }

    IHeader Header { get; }

    IMarquee TrialRemainingMarquee { get; }

    IMarquee ApiUriOverridesMarquee { get; }

    IOtherVersionsDialog OtherVersionsDialog { get; }
}
