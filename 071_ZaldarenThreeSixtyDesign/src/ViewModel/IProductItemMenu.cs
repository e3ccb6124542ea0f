namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    /// <summary>
    /// The context menu for the Project -> Desktop Apps and Updates.
    /// </summary>
    public interface IProductItemMenu
    {
        /// <summary>
        /// Each entry is a separate command; Separator is a plain menu item.
        /// </summary>
        IMenuCommand About { get; }

        IMenuCommand WhatsNew { get; }

        IMenuCommand Uninstall { get; }

        IMenuCommand CancelDownload { get; }

        IMenuCommand OtherVersions { get; }

        IMenuCommand Update { get; }

        IMenuItem Separator { get; }
    }
}
