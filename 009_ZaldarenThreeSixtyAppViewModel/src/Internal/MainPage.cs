/*
 * Gathers the main page's parts into one object: the marquees, product items, header and
 * other-versions dialog. Each part is supplied once through the constructor and exposed read-only.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Design.ViewModel;

    internal sealed class MainPage : IMainPage
    {
        public IMarquee UpdateMarquee { get; }
        public IInstallErrorMarquee InstallErrorMarquee { get; }
        public IProductItems ProductItems { get; }
        public IHeader Header { get; }
        public IMarquee TrialRemainingMarquee { get; }
        public IMarquee ApiUriOverridesMarquee { get; }

        public IOtherVersionsDialog OtherVersionsDialog { get; }

        /// <summary>
        /// Takes the more specific marquee interfaces and stores them under the general marquee
        /// type, so bindings reach every banner through the same members. No argument is checked
        /// for null.
        /// </summary>
        public MainPage(IUpdateMarquee updateMarquee, IInstallErrorMarquee installErrorMarquee, IProductItems productItems, IHeader header, ITrialRemainingMarquee trialRemainingMarquee, IApiUriOverrideMarquee apiUriOverrideMarquee, IOtherVersionsDialog otherVersionsDialog)
        {
            UpdateMarquee = updateMarquee;
            InstallErrorMarquee = installErrorMarquee;
            ProductItems = productItems;
            Header = header;
            TrialRemainingMarquee = trialRemainingMarquee;
            ApiUriOverridesMarquee = apiUriOverrideMarquee;
            OtherVersionsDialog = otherVersionsDialog;
        }
    }
}
