using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Metro;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElbeLia.Forms.FormView
{
    partial class DragDropOrderForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DragDropOrderForm));
            this.labelItems = new MetroLabel();
            this.buttonUp = new MetroToolButton();
            this.buttonDown = new MetroToolButton();
            this.listBox = new MetroListBox();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            resources.ApplyResources(this.cancelButton, "cancelButton");
            resources.ApplyResources(this.okButton, "okButton");
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            resources.ApplyResources(this.labelItems, "labelItems");
            this.labelItems.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Secondary;
            this.labelItems.Name = "labelItems";
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Name = "buttonUp";
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Name = "buttonDown";
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.listBox.FormattingEnabled = true;
            this.listBox.Name = "listBox";
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.labelItems);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Name = "DragDropOrderForm";
            this.Controls.SetChildIndex(this.buttonDown, 0);
            this.Controls.SetChildIndex(this.buttonUp, 0);
            this.Controls.SetChildIndex(this.labelItems, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.listBox, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private MetroLabel labelItems;
        private MetroToolButton buttonUp;
        private MetroToolButton buttonDown;
        private MetroListBox listBox;
    }
}
