using System.Collections.Generic;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for ribbon tab strip host.
    /// </summary>
    public interface ITabStripHost
    {
        /// <summary>
        /// The currently selected <see cref="ITabStripTab"/>.
        /// </summary>
        /// <value>The tab.</value>
        ITabStripTab SelectedTab { get; set; }

        /// <summary>
        /// All tabs belonging to the tab strip.
        /// </summary>
        /// <value>The tabs.</value>
        List<ITabStripTab> Tabs { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is displayed.
        /// </summary>
        /// <value><c>true</c> if this instance is displayed; otherwise, <c>false</c>.</value>
        bool Displayed { get; }

        /// <summary>
        /// Notifies the tab strip host that is should update its display.
        /// </summary>
        void NotifyDisplayChangeRequested();
    }

}
