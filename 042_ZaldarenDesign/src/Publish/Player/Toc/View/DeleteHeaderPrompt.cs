/*
 * Shows a fixed-size dialog with a help icon and resource-driven text; each of its two buttons
 * stores a choice in HeaderPromptResult for the caller to read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public sealed class DeleteHeaderPrompt : BaseDialogForm
    {
        /// <summary>
        /// Stays at the enum's default value until a button is clicked.
        /// </summary>
        private DeleteHeaderPromptResult _headerPromptResult;
        private IContainer components;
        private MetroLabel label1;
        private PictureBox pictureBox;

        public DeleteHeaderPrompt()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates pictureBox.
            pictureBox.Image = StockResources.GetSharedImage(StockImages.Help);
        }

        public DeleteHeaderPromptResult HeaderPromptResult
        {
            get => _headerPromptResult;
            set => _headerPromptResult = value;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            HeaderPromptResult = DeleteHeaderPromptResult.KeepChildren;
        }

        /// <summary>
        /// InitializeComponent gives this button DialogResult OK, so it closes the dialog with OK
        /// while recording RemoveChildren.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            HeaderPromptResult = DeleteHeaderPromptResult.RemoveChildren;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeleteHeaderPrompt));
            label1 = new MetroLabel();
            pictureBox = new PictureBox();
            bottomPanel.SuspendLayout();
            ((ISupportInitialize)pictureBox).BeginInit();
            SuspendLayout();
            resources.ApplyResources(bottomPanel, "bottomPanel");
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            cancelButton.Click += cancelButton_Click;
            resources.ApplyResources(okButton, "okButton");
            okButton.Click += okButton_Click;
            resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            resources.ApplyResources(pictureBox, "pictureBox");
            pictureBox.Name = "pictureBox";
            pictureBox.TabStop = false;
            resources.ApplyResources(this, "$this");
            Controls.Add(pictureBox);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "DeleteHeaderPrompt";
            Controls.SetChildIndex(bottomPanel, 0);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(pictureBox, 0);
            bottomPanel.ResumeLayout(false);
            ((ISupportInitialize)pictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
