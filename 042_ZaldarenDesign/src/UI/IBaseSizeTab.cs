/*
 * Adapts a BaseSizeTab to the ITab interface: it holds the icon, name, dialog and UI that the host
 * reads, and forwards activation, validation and control updates to the wrapped tab. Disposing it
 * also disposes and clears that tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using MessagePack;
using System.ComponentModel;

namespace Zaldaren.Design.UI
{
    [ToolboxItem(false)]
    public sealed class IBaseSizeTab : ITab, IDisposable
    {
        private SizeAndPosition dialog;
        private BaseSizeTab tab;
        private Image icon;
        private bool disposed;

        public SizeAndPosition Dialog
        {
            get { return dialog; }
            set { dialog = value; }
        }

        public IReadOnlyList<IShape> Shapes
        {
            // Reads the static Shapes on the SizeAndPosition type, not on the Dialog instance, so
            // the result does not depend on which dialog is set.
            get { return SizeAndPosition.Shapes; }
        }

        public BaseSizeTab Tab
        {
            get { return tab; }
            set { tab = value; }
        }

        /// <summary>
        /// The explicit ITab members share fields with the public Icon and Name, so setting either
        /// public property changes what the interface returns.
        /// </summary>
        Image ITab.Icon
        {
            get { return icon; }
        }

        public Image Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        string ITab.Name
        {
            get { return name; }
        }

        string name = "";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public InProductContentId? InProductContentId { get; set; }


        public UserControl UI
        {
            get; set;
        }

        public void Activate()
        {
            // Skipped when no tab is set, whereas ValidateControls and UpdateControls require Tab
            // to be set first.
            if (tab != null)
            {
                tab.Activate();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the tab; the finalizer passes false, and a repeat
            // call finds disposed already true.
            if (disposing && !disposed)
            {
                if (tab != null)
                {
                    tab.Dispose();
                    tab = null;
                }
            }
            disposed = true;
        }

        ~IBaseSizeTab()
        {
            Dispose(false);
        }

        public void ValidateControls()
        {
            Tab.ValidateControls();
        }

        public void UpdateControls(bool moved, bool shapesChanged)
        {
            Tab.UpdateControls(moved, shapesChanged);
        }
    }
}
