/*
 * Adjusts the base dialog form only in layout: the client area is 370×328 and the bottom panel
 * starts at y 285, leaving it 43 pixels of height.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms
{
    public class exBaseDialogForm : BaseDialogForm
    {
        private readonly System.ComponentModel.IContainer components;

        public exBaseDialogForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new Point(0, 285);
            this.ClientSize = new Size(370, 328);
            this.Name = "exBaseDialogForm";
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
