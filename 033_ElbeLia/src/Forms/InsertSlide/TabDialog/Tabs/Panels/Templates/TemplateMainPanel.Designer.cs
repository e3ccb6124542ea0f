using System.Windows.Forms;

using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Templates
{
    public sealed class TemplateMainPanel : ImportMainPanel, IRefreshView
    {
        private System.ComponentModel.IContainer components = null;

        public TemplateMainPanel()
            : base(false)
        {
            InitializeComponent();
        }

        #region IRefreshMultiTab Members

        protected override Control CreateImportTypeInstance()
        {
            return new TemplateSelection();
        }

        protected override ImportSlideSelectionPanel CreateImportSlideInstance(bool isPowerPointImport)
        {
            return new TemplateSlideSelectionPanel();
        }

        protected override bool ViewAllowNoSelection
        {
            get { return false; }
        }

        protected override bool ViewAllowMultiSelect
        {
            get { return true; }
        }

        protected override bool ViewSingleClickToSelect
        {
            get { return false; }
        }

        protected override void SelectAllSlides()
        {
        }

        public void ShowInfo()
        {
            (importSlideSelection as TemplateSlideSelectionPanel).ShowInfo();
        }

        #endregion

        public string SelectedTemplate
        {
            get { return (importTypeSelection as TemplateSelection).SelectedTemplate; }
        }

        public event ListViewItemSelectionChangedEventHandler TypeSelectionChanged
        {
            add { (importTypeSelection as TemplateSelection).SelectionChanged += value; }
            remove { (importTypeSelection as TemplateSelection).SelectionChanged -= value; }
        }

        #region IRefreshView Members

        void IRefreshView.Refresh()
        {
            (importSlideSelection as IRefreshView).Refresh();
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // importProgress
            // 
            this.importProgress.ShowProgress = true;
            // 
            // importError
            // 
            this.importError.ShowContinue = true;
            this.importError.ShowMoreInfo = true;
            this.importError.ShowRetry = true;
            // 
            // TemplateMainPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "TemplateMainPanel";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
