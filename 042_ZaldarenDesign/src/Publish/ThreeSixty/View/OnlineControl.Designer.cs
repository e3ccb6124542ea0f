using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.ThreeSixty.View
{
    partial class OnlineControl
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            itemLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            radioButtonLocalItem = new Zaldaren.Windows.Forms.View.RadioButton();
            comboBoxExistingItems = new Zaldaren.Windows.Forms.View.ComboBox();
            textBoxNewItem = new Zaldaren.Windows.Forms.View.TextBox();
            radioButtonExistingItem = new Zaldaren.Windows.Forms.View.RadioButton();
            radioButtonNewItem = new Zaldaren.Windows.Forms.View.RadioButton();
            folderSelectorLocalItem = new Zaldaren.Windows.Forms.View.FolderSelector();
            checkBoxReviewBackup = new Zaldaren.Windows.Forms.View.CheckBox();
            backupLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            backupTooltip = new ToolTip();
            SuspendLayout();
            // 
            // radioButtonLocalItem
            // 
            radioButtonLocalItem.AutoSize = true;
            radioButtonLocalItem.Location = new Point(35, 170);
            radioButtonLocalItem.Name = "radioButtonLocalItem";
            radioButtonLocalItem.Size = new Size(299, 40);
            radioButtonLocalItem.TabIndex = 4;
            radioButtonLocalItem.TabStop = true;
            radioButtonLocalItem.Text = "radioButtonLocalItem";
            // 
            // comboBoxExistingItems
            // 
            comboBoxExistingItems.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxExistingItems.FormattingEnabled = true;
            comboBoxExistingItems.Location = new Point(52, 126);
            comboBoxExistingItems.Name = "comboBoxExistingItems";
            comboBoxExistingItems.Size = new Size(275, 30);
            comboBoxExistingItems.TabIndex = 3;
            // 
            // itemLabel
            // 
            itemLabel.Location = new Point(30, 22);
            itemLabel.Name = "itemLabel";
            itemLabel.Text = "";
            itemLabel.LabelType = Windows.Forms.Metro.MetroLabelType.Normal;
            itemLabel.Visible = false;
            itemLabel.AutoSize = true;
            // 
            // textBoxNewItem
            // 
            textBoxNewItem.Location = new Point(52, 46);
            textBoxNewItem.Name = "textBoxNewItem";
            textBoxNewItem.Size = new Size(275, 30);
            textBoxNewItem.TabIndex = 1;
            // 
            // radioButtonExistingItem
            // 
            radioButtonExistingItem.AutoSize = true;
            radioButtonExistingItem.Location = new Point(35, 90);
            radioButtonExistingItem.Name = "radioButtonExistingItem";
            radioButtonExistingItem.Size = new Size(328, 40);
            radioButtonExistingItem.TabIndex = 2;
            radioButtonExistingItem.TabStop = true;
            radioButtonExistingItem.Text = "radioButtonExistingItem";
            // 
            // radioButtonNewItem
            // 
            radioButtonNewItem.AutoSize = true;
            radioButtonNewItem.Location = new Point(35, 10);
            radioButtonNewItem.Name = "radioButtonNewItem";
            radioButtonNewItem.Size = new Size(293, 40);
            radioButtonNewItem.TabIndex = 0;
            radioButtonNewItem.TabStop = true;
            radioButtonNewItem.Text = "radioButtonNewItem";
            // 
            // folderSelectorLocalItem
            // 
            folderSelectorLocalItem.Location = new Point(52, 206);
            folderSelectorLocalItem.Margin = new Padding(0);
            folderSelectorLocalItem.Name = "folderSelectorLocalItem";
            folderSelectorLocalItem.Size = new Size(460, 30);
            folderSelectorLocalItem.TabIndex = 5;
            // 
            // backupLabel
            // 
            backupLabel.Location = new Point(30, 266);
            backupLabel.Name = "backupLabel";
            backupLabel.Text = Properties.Resources.CloudBackup;
            backupLabel.LabelType = Windows.Forms.Metro.MetroLabelType.Normal;
            backupLabel.Visible = true;
            backupLabel.AutoSize = true;
            // 
            // checkBoxReviewBackup
            // 
            checkBoxReviewBackup.Location = new Point(32, 296);
            checkBoxReviewBackup.Margin = new Padding(0);
            checkBoxReviewBackup.Name = "checkBoxReviewBackup";
            checkBoxReviewBackup.Size = new Size(460, 30);
            checkBoxReviewBackup.TabIndex = 6;
            checkBoxReviewBackup.Visible = true;
            // 
            // OnlineControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(itemLabel);
            Controls.Add(folderSelectorLocalItem);
            Controls.Add(radioButtonLocalItem);
            Controls.Add(comboBoxExistingItems);
            Controls.Add(textBoxNewItem);
            Controls.Add(radioButtonExistingItem);
            Controls.Add(radioButtonNewItem);
            Controls.Add(backupLabel);
            Controls.Add(checkBoxReviewBackup);
            Name = "OnlineControl";
            Size = new Size(534, 270);
            ResumeLayout(false);
            PerformLayout();

        }

        /// <summary>
        /// The label for the options.
        /// </summary>
        private Zaldaren.Windows.Forms.Metro.MetroLabel itemLabel;

        /// <summary>
        /// The backup label
        /// </summary>
        private Zaldaren.Windows.Forms.Metro.MetroLabel backupLabel;

        /// <summary>
        /// Used if the backup check box is disabled
        /// </summary>
        private ToolTip backupTooltip;

        /// <summary>
        /// The option for a new review item.
        /// </summary>
        private Zaldaren.Windows.Forms.View.RadioButton radioButtonNewItem;

        /// <summary>
        /// The text box for a new review item.
        /// </summary>
        private Zaldaren.Windows.Forms.View.TextBox textBoxNewItem;

        /// <summary>
        /// The option for an existing review item.
        /// </summary>
        private Zaldaren.Windows.Forms.View.RadioButton radioButtonExistingItem;

        /// <summary>
        /// The list of existing review items.
        /// </summary>
        private Zaldaren.Windows.Forms.View.ComboBox comboBoxExistingItems;

        /// <summary>
        /// The option for a local review item.
        /// </summary>
        private Zaldaren.Windows.Forms.View.RadioButton radioButtonLocalItem;

        /// <summary>
        /// The directory for the local review item.
        /// </summary>
        private Zaldaren.Windows.Forms.View.FolderSelector folderSelectorLocalItem;

        /// <summary>
        /// The check box for backup to review.
        /// </summary>
        private Zaldaren.Windows.Forms.View.CheckBox checkBoxReviewBackup;

        #endregion
    }
}
