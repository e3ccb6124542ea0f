using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for a tab page.
    /// </summary>
    public interface ITab
    {
        /// <summary>
        /// Icon to display on the tab.
        /// </summary>
        /// <value>The icon.</value>
        Image Icon { get; }

        /// <summary>
        /// Tab text to display on the tab.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// User interface for the tab.
        /// </summary>
        /// <value>The UI.</value>
        UserControl UI { get; }

        /// <summary>
        /// Notifies the tab that it has just been activated
        /// </summary>
        void Activate();

        /// <summary>
        /// Identifier of InProductContent that should be associated with the ribbon when this tab is made active
        /// </summary>
        /// <value>The stock content.</value>
        InProductContentId? InProductContentId { get; }
    }
}
