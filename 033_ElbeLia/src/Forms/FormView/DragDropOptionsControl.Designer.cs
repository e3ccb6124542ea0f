using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.ComponentModel;
using System.Windows.Forms;
using WindowsComboBox = Zaldaren.Windows.Forms.Metro.MetroComboBox;

namespace ElbeLia.Forms.FormView
{
    partial class DragDropOptionsControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DragDropOptionsControl));
            this.labelOptions = new MetroLabel();
            this.checkBoxSnap = new WordWrapCheckBox();
            this.checkBoxReturnObjects = new WordWrapCheckBox();
            this.checkBoxRevealOneAtTime = new WordWrapCheckBox();
            this.labelFeedback = new MetroLabel();
            this.checkBoxDisplayFeedbackUntilResults = new WordWrapCheckBox();
            this.buttonDragObjectsMore = new MetroToolButton();
            this.labelTargetOptions = new MetroLabel();
            this.comboBoxStack = new WindowsComboBox();
            this.comboBoxReturnMode = new WindowsComboBox();
            this.checkBoxAllowOnlyOne = new WordWrapCheckBox();
            this.SuspendLayout();

            resources.ApplyResources(this.labelOptions, "labelOptions");
            this.labelOptions.AutoSize = true;
            this.labelOptions.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Secondary;
            this.labelOptions.Location = new System.Drawing.Point(16, 12);
            this.labelOptions.Name = "labelOptions";
            this.labelOptions.Size = new System.Drawing.Size(125, 19);
            this.labelOptions.TabIndex = 0;
            resources.ApplyResources(this.checkBoxReturnObjects, "checkBoxReturnObjects");
            this.checkBoxReturnObjects.AutoSize = true;
            this.checkBoxReturnObjects.Location = new System.Drawing.Point(20, 40);
            this.checkBoxReturnObjects.Name = "checkBoxReturnObjects";
            this.checkBoxReturnObjects.Size = new System.Drawing.Size(296, 22);
            this.checkBoxReturnObjects.TabIndex = 1;

            resources.ApplyResources(this.comboBoxReturnMode, "comboBoxReturnMode");
            this.comboBoxReturnMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxReturnMode.FormattingEnabled = true;
            this.comboBoxReturnMode.Location = new System.Drawing.Point(46, 67);
            this.comboBoxReturnMode.Name = "comboBoxReturnMode";
            this.comboBoxReturnMode.Size = new System.Drawing.Size(289, 30);
            this.comboBoxReturnMode.TabIndex = 2;

            resources.ApplyResources(this.checkBoxRevealOneAtTime, "checkBoxRevealOneAtTime");
            this.checkBoxRevealOneAtTime.AutoSize = true;
            this.checkBoxRevealOneAtTime.Location = new System.Drawing.Point(20, 110);
            this.checkBoxRevealOneAtTime.Name = "checkBoxRevealOneAtTime";
            this.checkBoxRevealOneAtTime.Size = new System.Drawing.Size(221, 22);
            this.checkBoxRevealOneAtTime.TabIndex = 3;

            resources.ApplyResources(this.buttonDragObjectsMore, "buttonDragObjectsMore");
            this.buttonDragObjectsMore.Name = "buttonDragObjectsMore";
            this.buttonDragObjectsMore.Size = new System.Drawing.Size(30, 30);
            this.buttonDragObjectsMore.TabIndex = 4;

            resources.ApplyResources(this.labelTargetOptions, "labelTargetOptions");
            this.labelTargetOptions.AutoSize = true;
            this.labelTargetOptions.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Secondary;
            this.labelTargetOptions.Location = new System.Drawing.Point(16, 152);
            this.labelTargetOptions.Name = "labelTargetOptions";
            this.labelTargetOptions.Size = new System.Drawing.Size(137, 19);
            this.labelTargetOptions.TabIndex = 5;
            resources.ApplyResources(this.checkBoxSnap, "checkBoxSnap");
            this.checkBoxSnap.AutoSize = true;
            this.checkBoxSnap.Location = new System.Drawing.Point(20, 180);
            this.checkBoxSnap.Name = "checkBoxSnap";
            this.checkBoxSnap.Size = new System.Drawing.Size(243, 22);
            this.checkBoxSnap.TabIndex = 6;

            resources.ApplyResources(this.comboBoxStack, "comboBoxStack");
            this.comboBoxStack.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxStack.FormattingEnabled = true;
            this.comboBoxStack.Location = new System.Drawing.Point(46, 207);
            this.comboBoxStack.Name = "comboBoxStack";
            this.comboBoxStack.Size = new System.Drawing.Size(289, 30);
            this.comboBoxStack.TabIndex = 7;

            resources.ApplyResources(this.checkBoxAllowOnlyOne, "checkBoxAllowOnlyOne");
            this.checkBoxAllowOnlyOne.AutoSize = true;
            this.checkBoxAllowOnlyOne.Location = new System.Drawing.Point(20, 250);
            this.checkBoxAllowOnlyOne.Name = "checkBoxAllowOnlyOne";
            this.checkBoxAllowOnlyOne.Size = new System.Drawing.Size(266, 22);
            this.checkBoxAllowOnlyOne.TabIndex = 8;

            resources.ApplyResources(this.labelFeedback, "labelFeedback");
            this.labelFeedback.AutoSize = true;
            this.labelFeedback.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Secondary;
            this.labelFeedback.Location = new System.Drawing.Point(16, 292);
            this.labelFeedback.Name = "labelFeedback";
            this.labelFeedback.Size = new System.Drawing.Size(67, 19);
            this.labelFeedback.TabIndex = 9;
            resources.ApplyResources(this.checkBoxDisplayFeedbackUntilResults, "checkBoxDisplayFeedbackUntilResults");
            this.checkBoxDisplayFeedbackUntilResults.AutoSize = true;
            this.checkBoxDisplayFeedbackUntilResults.Location = new System.Drawing.Point(20, 320);
            this.checkBoxDisplayFeedbackUntilResults.Name = "checkBoxDisplayFeedbackUntilResults";
            this.checkBoxDisplayFeedbackUntilResults.Size = new System.Drawing.Size(335, 22);
            this.checkBoxDisplayFeedbackUntilResults.TabIndex = 10;

            resources.ApplyResources(this, "$this");
            this.AccessibleName = "DragDropOptionsControl";
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.labelOptions);
            this.Controls.Add(this.checkBoxReturnObjects);
            this.Controls.Add(this.comboBoxReturnMode);
            this.Controls.Add(this.checkBoxRevealOneAtTime);
            this.Controls.Add(this.buttonDragObjectsMore);
            this.Controls.Add(this.labelTargetOptions);
            this.Controls.Add(this.checkBoxSnap);
            this.Controls.Add(this.comboBoxStack);
            this.Controls.Add(this.checkBoxAllowOnlyOne);
            this.Controls.Add(this.labelFeedback);
            this.Controls.Add(this.checkBoxDisplayFeedbackUntilResults);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DragDropOptionsControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Zaldaren.Windows.Forms.Metro.MetroLabel labelOptions;
        private Zaldaren.Windows.Forms.Metro.WordWrapCheckBox checkBoxReturnObjects;
        private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxReturnMode;
        private Zaldaren.Windows.Forms.Metro.WordWrapCheckBox checkBoxRevealOneAtTime;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton buttonDragObjectsMore;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelTargetOptions;
        private Zaldaren.Windows.Forms.Metro.WordWrapCheckBox checkBoxSnap;
        private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxStack;
        private Zaldaren.Windows.Forms.Metro.WordWrapCheckBox checkBoxAllowOnlyOne;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelFeedback;
        private Zaldaren.Windows.Forms.Metro.WordWrapCheckBox checkBoxDisplayFeedbackUntilResults;
    }
}
