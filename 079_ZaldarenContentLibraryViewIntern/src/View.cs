/*
 * Base class for content library views. It holds the colour table, message box and build
 * configuration shared by subclasses, and it offers a common invalid-state warning.
 */
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal abstract class View
    {
        /// <summary>
        /// Exposed to subclasses; TemplateView passes this colour table into its browser model.
        /// </summary>
        protected readonly IMetroColorTable metroColorTable;
        protected readonly IMessageBox messageBox;
        protected readonly IBuildConfiguration buildConfiguration;

        protected View(IMetroColorTable metroColorTable, IMessageBox messageBox, IBuildConfiguration buildConfiguration)
        {
            this.metroColorTable = metroColorTable;
            this.messageBox = messageBox;
            this.buildConfiguration = buildConfiguration;
        }

        /// <summary>
        /// Shows the shared invalid-state warning with the product name as the caption.
        /// </summary>
        protected void ShowInvalidStateWarning(IWin32Window owner)
        {
            messageBox.Show(owner, Zaldaren.ContentLibrary.Resources.Properties.Resources.InvalidStateWarning, Zaldaren.ContentLibrary.Resources.Properties.Resources.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
