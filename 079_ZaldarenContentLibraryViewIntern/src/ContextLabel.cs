/*
 * Metro label with a fixed device-independent semi-light font at size 27, set in the constructor
 * after the component container is created.
 */
using System.ComponentModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class ContextLabel : MetroLabel
    {
        private IContainer components;

        public ContextLabel()
        {
            InitializeComponent();

            // Apply retina font
            ((System.Windows.Forms.Control)this).Font = new Drawing.DeviceIndependentFont(MetroTheme.SemiLightFontname, 27);
        }

        /// <summary>
        /// Disposes the container only when called from Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
