namespace ElbeLia.Localization
{
	partial class TranslationResultDialog
	{
		private readonly System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TranslationResultDialog));
			this.panelActions = new System.Windows.Forms.Panel();
			this.prototypeActionButton = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
			this.summaryLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
			this.detailLabel = new Zaldaren.Windows.Forms.Metro.MetroLinkLabel();
			this.bottomPanel.SuspendLayout();
			this.panelActions.SuspendLayout();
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
			// panelActions
			// 
			this.panelActions.BackColor = System.Drawing.Color.Transparent;
			this.panelActions.Controls.Add(this.prototypeActionButton);
			resources.ApplyResources(this.panelActions, "panelActions");
			this.panelActions.Name = "panelActions";
			this.panelActions.TabStop = true;
			// 
			// prototypeActionButton
			// 
			resources.ApplyResources(this.prototypeActionButton, "prototypeActionButton");
			this.prototypeActionButton.Name = "prototypeActionButton";
			// 
			// summaryLabel
			// 
			this.summaryLabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
			resources.ApplyResources(this.summaryLabel, "summaryLabel");
			this.summaryLabel.Name = "summaryLabel";
			// 
			// detailLabel
			// 
			resources.ApplyResources(this.detailLabel, "detailLabel");
			this.detailLabel.Name = "detailLabel";
			this.detailLabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
			// 
			// TranslationResultDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.detailLabel);
			this.Controls.Add(this.summaryLabel);
			this.Controls.Add(this.panelActions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TranslationResultDialog";
			this.ShowHelpLink = true;
			this.Controls.SetChildIndex(this.panelActions, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.summaryLabel, 0);
			this.Controls.SetChildIndex(this.detailLabel, 0);
			this.bottomPanel.ResumeLayout(false);
			this.panelActions.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel panelActions;
		private Zaldaren.Windows.Forms.Metro.MetroLabel summaryLabel;
		private Zaldaren.Windows.Forms.Metro.MetroLinkLabel detailLabel;
		private Zaldaren.Windows.Forms.Metro.MetroToolButton prototypeActionButton;
	}
}
