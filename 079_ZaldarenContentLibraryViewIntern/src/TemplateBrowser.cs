/*
 * Template browser form whose only child is a SlidePane that fills the window. The pane is built
 * from the view model the base Browser receives.
 */
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel.Templates;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TemplateBrowser : Browser<ITemplateBrowserModel>
    {
        private System.ComponentModel.IContainer components = null;
        private SlidePane slidePane;

        public TemplateBrowser(ITemplateBrowserModel viewModel) : base(viewModel)
        {
            // InitializeComponent reads this.ViewModel, so the base constructor must have stored
            // it before this line runs.
            InitializeComponent();
            Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.slidePane = new Zaldaren.ContentLibrary.View.Internal.SlidePane(this.ViewModel);
            this.SuspendLayout();
            //
            // slidePane
            //
            this.slidePane.BackColor = this.ViewModel.ColorTable.WindowColor;
            this.slidePane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slidePane.Location = new System.Drawing.Point(205, 0);
            this.slidePane.Name = "slidePane";
            this.slidePane.Size = new System.Drawing.Size(649, 572);
            this.slidePane.TabIndex = 18;
            this.Controls.Add(this.slidePane);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(1200, 768);
            this.Name = "TemplateBrowser";
            this.ShowInTaskbar = false;
            this.Size = new System.Drawing.Size(1024, 768);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
