namespace Zaldaren.Windows.Forms.Controls
{
    /// <summary>
    /// Defines which type of button will be added to the view control.
    /// </summary>
    public enum TabButtonType
    {
        /// <summary>
        /// The first button.  This button provides quick selection of the
        /// first tab of the view control.
        /// </summary>
        QuickTab,

        /// <summary>
        /// The second button.  This button provides a drop down menu with all
        /// the pages of the tabs for easy selection of tabs.
        /// </summary>
        TabList,

        /// <summary>
        /// The last button.  This button has no real functionalit, but exists
        /// to allow the programmer to add functionality.
        /// </summary>
        NewTab
    }
}
