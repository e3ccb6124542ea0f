/*
 * Six product menu commands, from About to Update, plus one separator that is a plain IMenuItem.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IProductItemMenu
{
    IMenuCommand About { get; }
    IMenuCommand WhatsNew { get; }
    IMenuCommand Uninstall { get; }
    IMenuCommand CancelDownload { get; }
    IMenuCommand OtherVersions { get; }
    IMenuCommand Update { get; }
    IMenuItem Separator { get; }
}
