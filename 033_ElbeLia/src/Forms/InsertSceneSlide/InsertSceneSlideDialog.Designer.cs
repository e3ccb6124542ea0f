using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSceneSlide
{
	partial class InsertSceneSlideDialog
	{
		private System.ComponentModel.IContainer components;

		private MetroListBox listView;

		private MetroListBox listBox;

        private MetroLabel metroLabelScenes;

		private MetroLabel metroLabelSlides;

        private MetroLabel metroLabelPreview;
		
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertSceneSlideDialog));
            this.listView = new MetroListBox();
            this.listBox = new MetroListBox();
            this.metroLabelScenes = new MetroLabel();
            this.metroLabelSlides = new MetroLabel();
            this.metroLabelPreview = new MetroLabel();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // listView
            // 
            resources.ApplyResources(this.listView, "listView");
            this.listView.Name = "listView";
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            // 
            // listBox
            // 
            this.listBox.FormattingEnabled = true;
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.Name = "listBox";
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            // 
            // metroLabelScenes
            // 
            resources.ApplyResources(this.metroLabelScenes, "metroLabelScenes");
            this.metroLabelScenes.LabelType = MetroLabelType.SectionHeader;
            this.metroLabelScenes.Name = "metroLabelScenes";
            // 
            // metroLabelSlides
            // 
            resources.ApplyResources(this.metroLabelSlides, "metroLabelSlides");
            this.metroLabelSlides.LabelType = MetroLabelType.SectionHeader;
            this.metroLabelSlides.Name = "metroLabelSlides";
            // 
            // metroLabelPreview
            // 
            resources.ApplyResources(this.metroLabelPreview, "metroLabelPreview");
            this.metroLabelPreview.LabelType = MetroLabelType.SectionHeader;
            this.metroLabelPreview.Name = "metroLabelPreview";
            // 
            // InsertSceneSlideDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.metroLabelPreview);
            this.Controls.Add(this.metroLabelSlides);
            this.Controls.Add(this.metroLabelScenes);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.listView);
            this.Name = "InsertSceneSlideDialog";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.listBox, 0);
            this.Controls.SetChildIndex(this.metroLabelScenes, 0);
            this.Controls.SetChildIndex(this.metroLabelSlides, 0);
            this.Controls.SetChildIndex(this.metroLabelPreview, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion


	}
}
