using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Zaldaren.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Toolbox
{
    [ToolboxItem(false)]
    public sealed class ToolPropertiesTab : ITab, IDisposable
    {
        /// <summary>
        /// Owned by this wrapper and disposed with it; also exposed as UI, so UI becomes null after
        /// disposal.
        /// </summary>
        public ToolTab Tab { get; set; }

        public Image Icon { get; set; }

        public string Name { get; set; }        

        /// <summary>
        /// Must be set if displaying a zoom link
        /// </summary>
        public InProductContentId? InProductContentId { get; set; }

        public UserControl UI => Tab;

        /// <summary>
        /// Activates this tab
        /// </summary>
        public void Activate()
        {
            // Tab is null once disposed, so activating a disposed wrapper does nothing.
            if (Tab != null)
                Tab.Activate();
        }

        //  Handle IDisposable

        private bool disposed = false;

        /// <summary>
        /// Handle disposal.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Handle disposal
        private void Dispose(bool disposing)
        {
            // Only the first Dispose call releases the tab; later calls and the finalizer skip it.
            if (!disposed)
                if (disposing)
                {
                    //  dispose tab
                    if (Tab != null)
                    {
                        Tab.Dispose();
                        // Clearing the reference keeps Activate and UI from reaching a disposed
                        // control.
                        Tab = null;
                    }
                }

            disposed = true;
        }

        // override the finalizer in case someone doesn't call Dispose()
        ~ToolPropertiesTab() 
        {
            // From the finalizer only the flag is set; the tab is never touched there.
            Dispose(false);
        }
    }
}
