using static System.Windows.Forms.TabControl;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for a tab control.
    /// </summary>
    public interface ITabs
    {
        /// <summary>
        /// Collection of user interface tabs.
        /// </summary>
        /// <value>The tabs.</value>
        TabCollection Tabs { get; }

        /// <summary>
        /// Gets or sets the index of the active tab.
        /// </summary>
        /// <value>The index of the active tab.</value>
        int ActiveTabIndex { get; set; }

        /// <summary>
        /// Whether the tab control may currently be closed.
        /// </summary>
        bool CanClose { get; }

        /// <summary>
        /// Persists the tab control's state.
        /// </summary>
        void SaveState();
    }
}
