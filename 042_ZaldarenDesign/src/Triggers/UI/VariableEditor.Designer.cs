using Zaldaren.Windows.Forms.Metro;
namespace Zaldaren.Design.Triggers.UI
{
    partial class VariableEditor
    {
        private MetroComboBox comboBoxVarTypes;
        private MetroLabel labelType;
        private VariableNameTextBox textBoxName;
        private MetroLabel labelName;
        private MetroComboBox comboBoxBooleanValue;
        private MetroLabel labelDefaultValue;
        private MetroNumericUpDown spinButtonEx;
        private VariableValueTextBox textBoxStringValue;
        private MetroLabel labelBetween;
        private System.Windows.Forms.Panel panelBetween;
        private MetroNumericUpDown spinRandomMax;
        private MetroNumericUpDown spinRandomMin;
        private MetroComboBox comboBoxNumericType;
        private readonly System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariableEditor));
            this.comboBoxVarTypes = new MetroComboBox();
            this.labelType = new MetroLabel();
            this.labelName = new MetroLabel();
            this.comboBoxBooleanValue = new MetroComboBox();
            this.labelDefaultValue = new MetroLabel();
            this.spinButtonEx = new MetroNumericUpDown();
            this.textBoxStringValue = new VariableValueTextBox();
            this.labelBetween = new MetroLabel();
            this.panelBetween = new System.Windows.Forms.Panel();
            this.spinRandomMax = new MetroNumericUpDown();
            this.spinRandomMin = new MetroNumericUpDown();
            this.comboBoxNumericType = new MetroComboBox();
            this.textBoxName = new VariableNameTextBox();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonEx)).BeginInit();
            this.panelBetween.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinRandomMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRandomMin)).BeginInit();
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
            // comboBoxVarTypes
            // 
            resources.ApplyResources(this.comboBoxVarTypes, "comboBoxVarTypes");
            this.comboBoxVarTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVarTypes.Name = "comboBoxVarTypes";
            this.comboBoxVarTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxVarTypes_SelectedIndexChanged);
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // comboBoxBooleanValue
            // 
            resources.ApplyResources(this.comboBoxBooleanValue, "comboBoxBooleanValue");
            this.comboBoxBooleanValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBooleanValue.Name = "comboBoxBooleanValue";
            // 
            // labelDefaultValue
            // 
            resources.ApplyResources(this.labelDefaultValue, "labelDefaultValue");
            this.labelDefaultValue.Name = "labelDefaultValue";
            // 
            // spinButtonEx
            // 
            resources.ApplyResources(this.spinButtonEx, "spinButtonEx");
            this.spinButtonEx.AlwaysShowDecimals = false;
            this.spinButtonEx.BackColor = System.Drawing.Color.FromArgb(232, 234, 236);
            this.spinButtonEx.Increment = 1D;
            this.spinButtonEx.Indeterminate = false;
            this.spinButtonEx.Maximum = 10000D;
            this.spinButtonEx.Minimum = 0D;
            this.spinButtonEx.Name = "spinButtonEx";
            this.spinButtonEx.Value = 0D;
            this.spinButtonEx.ValueAsFloat = 0F;
            // 
            // textBoxStringValue
            // 
            resources.ApplyResources(this.textBoxStringValue, "textBoxStringValue");
            this.textBoxStringValue.Name = "textBoxStringValue";
            this.textBoxStringValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TextBoxStringValue_KeyPress);
            // 
            // labelBetween
            // 
            resources.ApplyResources(this.labelBetween, "labelBetween");
            this.labelBetween.Name = "labelBetween";
            // 
            // panelBetween
            // 
            resources.ApplyResources(this.panelBetween, "panelBetween");
            this.panelBetween.Controls.Add(this.spinRandomMax);
            this.panelBetween.Controls.Add(this.spinRandomMin);
            this.panelBetween.Controls.Add(this.labelBetween);
            this.panelBetween.Name = "panelBetween";
            // 
            // spinRandomMax
            // 
            resources.ApplyResources(this.spinRandomMax, "spinRandomMax");
            this.spinRandomMax.AlwaysShowDecimals = false;
            this.spinRandomMax.BackColor = System.Drawing.Color.FromArgb(232, 234, 236);
            this.spinRandomMax.DecimalPlaces = 0;
            this.spinRandomMax.Increment = 1D;
            this.spinRandomMax.Indeterminate = false;
            this.spinRandomMax.Maximum = 10000D;
            this.spinRandomMax.Minimum = 0D;
            this.spinRandomMax.Name = "spinRandomMax";
            this.spinRandomMax.Value = 0D;
            this.spinRandomMax.ValueAsFloat = 0F;
            // 
            // spinRandomMin
            // 
            resources.ApplyResources(this.spinRandomMin, "spinRandomMin");
            this.spinRandomMin.AlwaysShowDecimals = false;
            this.spinRandomMin.BackColor = System.Drawing.Color.FromArgb(232, 234, 236);
            this.spinRandomMin.DecimalPlaces = 0;
            this.spinRandomMin.Increment = 1D;
            this.spinRandomMin.Indeterminate = false;
            this.spinRandomMin.Maximum = 10000D;
            this.spinRandomMin.Minimum = 0D;
            this.spinRandomMin.Name = "spinRandomMin";
            this.spinRandomMin.Value = 0D;
            this.spinRandomMin.ValueAsFloat = 0F;
            // 
            // comboBoxNumericType
            // 
            resources.ApplyResources(this.comboBoxNumericType, "comboBoxNumericType");
            this.comboBoxNumericType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNumericType.Name = "comboBoxNumericType";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.HideSelection = false;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TextBoxName_KeyPress);
            // 
            // VariableEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelBetween);
            this.Controls.Add(this.comboBoxNumericType);
            this.Controls.Add(this.textBoxStringValue);
            this.Controls.Add(this.spinButtonEx);
            this.Controls.Add(this.comboBoxBooleanValue);
            this.Controls.Add(this.labelDefaultValue);
            this.Controls.Add(this.comboBoxVarTypes);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Name = "VariableEditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VariableEditor_Closing);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.labelName, 0);
            this.Controls.SetChildIndex(this.textBoxName, 0);
            this.Controls.SetChildIndex(this.labelType, 0);
            this.Controls.SetChildIndex(this.comboBoxVarTypes, 0);
            this.Controls.SetChildIndex(this.labelDefaultValue, 0);
            this.Controls.SetChildIndex(this.comboBoxBooleanValue, 0);
            this.Controls.SetChildIndex(this.spinButtonEx, 0);
            this.Controls.SetChildIndex(this.textBoxStringValue, 0);
            this.Controls.SetChildIndex(this.comboBoxNumericType, 0);
            this.Controls.SetChildIndex(this.panelBetween, 0);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonEx)).EndInit();
            this.panelBetween.ResumeLayout(false);
            this.panelBetween.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinRandomMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRandomMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
