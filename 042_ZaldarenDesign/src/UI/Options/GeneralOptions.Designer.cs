namespace Zaldaren.Design.UI.Options;

partial class GeneralOptions
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxCheckUpdates;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroButton buttonResetPrompts;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxDisableGpuAcceleration;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelOptions;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroButton buttonSpellingOptions;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroButton buttonAutoCorrectOptions;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelSpelling;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxAutoRecover;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroNumericUpDown numericUpDownAutoRecoverMinutes;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroLabel metroLabelLanguage;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxLanguages;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelAutoRecoverMinutes;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelPrivacy;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxPrivacy;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.Windows.Forms.FlowLayoutPanel panelAutoRecovery;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.Windows.Forms.FlowLayoutPanel panelSpellingOptions;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxEnableChromiumAccessibility;
    /// <summary> 
    /// Component designer generated code. Do not modify content of this method.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralOptions));
        checkBoxCheckUpdates = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        buttonResetPrompts = new Zaldaren.Windows.Forms.Metro.MetroButton();
        checkBoxDisableGpuAcceleration = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        labelOptions = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        labelSpelling = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        buttonSpellingOptions = new Zaldaren.Windows.Forms.Metro.MetroButton();
        buttonAutoCorrectOptions = new Zaldaren.Windows.Forms.Metro.MetroButton();
        checkBoxAutoRecover = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        numericUpDownAutoRecoverMinutes = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        labelAutoRecoverMinutes = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        metroLabelLanguage = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        comboBoxLanguages = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        labelPrivacy = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        checkBoxPrivacy = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
        panelAutoRecovery = new System.Windows.Forms.FlowLayoutPanel();
        checkBoxEnableChromiumAccessibility = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        panelSpellingOptions = new System.Windows.Forms.FlowLayoutPanel();
        ((System.ComponentModel.ISupportInitialize)numericUpDownAutoRecoverMinutes).BeginInit();
        flowLayoutPanel.SuspendLayout();
        panelAutoRecovery.SuspendLayout();
        panelSpellingOptions.SuspendLayout();
        SuspendLayout();
        // 
        // checkBoxCheckUpdates
        // 
        resources.ApplyResources(checkBoxCheckUpdates, "checkBoxCheckUpdates");
        checkBoxCheckUpdates.Name = "checkBoxCheckUpdates";
        checkBoxCheckUpdates.WordWrap = false;
        // 
        // buttonResetPrompts
        // 
        resources.ApplyResources(buttonResetPrompts, "buttonResetPrompts");
        buttonResetPrompts.Name = "buttonResetPrompts";
        buttonResetPrompts.Click += buttonResetPrompts_Click;
        // 
        // checkBoxDisableGpuAcceleration
        // 
        resources.ApplyResources(checkBoxDisableGpuAcceleration, "checkBoxDisableGpuAcceleration");
        checkBoxDisableGpuAcceleration.Name = "checkBoxDisableGpuAcceleration";
        checkBoxDisableGpuAcceleration.WordWrap = false;
        // 
        // labelOptions
        // 
        resources.ApplyResources(labelOptions, "labelOptions");
        labelOptions.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        labelOptions.Name = "labelOptions";
        // 
        // labelSpelling
        // 
        resources.ApplyResources(labelSpelling, "labelSpelling");
        labelSpelling.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        labelSpelling.Name = "labelSpelling";
        // 
        // buttonSpellingOptions
        // 
        resources.ApplyResources(buttonSpellingOptions, "buttonSpellingOptions");
        buttonSpellingOptions.Name = "buttonSpellingOptions";
        buttonSpellingOptions.Click += buttonSpellingOptions_Click;
        // 
        // buttonAutoCorrectOptions
        // 
        resources.ApplyResources(buttonAutoCorrectOptions, "buttonAutoCorrectOptions");
        buttonAutoCorrectOptions.Name = "buttonAutoCorrectOptions";
        buttonAutoCorrectOptions.Click += buttonAutoCorrectOptions_Click;
        // 
        // checkBoxAutoRecover
        // 
        resources.ApplyResources(checkBoxAutoRecover, "checkBoxAutoRecover");
        checkBoxAutoRecover.Checked = true;
        checkBoxAutoRecover.CheckState = System.Windows.Forms.CheckState.Checked;
        checkBoxAutoRecover.Name = "checkBoxAutoRecover";
        checkBoxAutoRecover.WordWrap = false;
        checkBoxAutoRecover.CheckedChanged += checkBoxAutoRecover_CheckedChanged;
        // 
        // numericUpDownAutoRecoverMinutes
        // 
        numericUpDownAutoRecoverMinutes.BackColor = System.Drawing.Color.FromArgb(232, 234, 236);
        numericUpDownAutoRecoverMinutes.Increment = 1D;
        numericUpDownAutoRecoverMinutes.Indeterminate = false;
        resources.ApplyResources(numericUpDownAutoRecoverMinutes, "numericUpDownAutoRecoverMinutes");
        numericUpDownAutoRecoverMinutes.Maximum = 120D;
        numericUpDownAutoRecoverMinutes.Minimum = 1D;
        numericUpDownAutoRecoverMinutes.Name = "numericUpDownAutoRecoverMinutes";
        numericUpDownAutoRecoverMinutes.ShouldConstrainTextLength = false;
        numericUpDownAutoRecoverMinutes.Value = 10D;
        numericUpDownAutoRecoverMinutes.ValueAsFloat = 10F;
        // 
        // labelAutoRecoverMinutes
        // 
        resources.ApplyResources(labelAutoRecoverMinutes, "labelAutoRecoverMinutes");
        labelAutoRecoverMinutes.Name = "labelAutoRecoverMinutes";
        // 
        // metroLabelLanguage
        // 
        resources.ApplyResources(metroLabelLanguage, "metroLabelLanguage");
        metroLabelLanguage.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        metroLabelLanguage.Name = "metroLabelLanguage";
        // 
        // comboBoxLanguages
        // 
        comboBoxLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        comboBoxLanguages.FormattingEnabled = true;
        resources.ApplyResources(comboBoxLanguages, "comboBoxLanguages");
        comboBoxLanguages.Name = "comboBoxLanguages";
        comboBoxLanguages.PlaceholderText = null;
        comboBoxLanguages.ShowMnemonic = false;
        // 
        // labelPrivacy
        // 
        resources.ApplyResources(labelPrivacy, "labelPrivacy");
        labelPrivacy.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        labelPrivacy.Name = "labelPrivacy";
        // 
        // checkBoxPrivacy
        // 
        resources.ApplyResources(checkBoxPrivacy, "checkBoxPrivacy");
        checkBoxPrivacy.Name = "checkBoxPrivacy";
        checkBoxPrivacy.WordWrap = true;
        // 
        // flowLayoutPanel
        // 
        flowLayoutPanel.Controls.Add(labelOptions);
        flowLayoutPanel.Controls.Add(checkBoxCheckUpdates);
        flowLayoutPanel.Controls.Add(panelAutoRecovery);
        flowLayoutPanel.Controls.Add(checkBoxDisableGpuAcceleration);
        flowLayoutPanel.Controls.Add(checkBoxEnableChromiumAccessibility);
        flowLayoutPanel.Controls.Add(buttonResetPrompts);
        flowLayoutPanel.Controls.Add(labelSpelling);
        flowLayoutPanel.Controls.Add(panelSpellingOptions);
        flowLayoutPanel.Controls.Add(metroLabelLanguage);
        flowLayoutPanel.Controls.Add(comboBoxLanguages);
        flowLayoutPanel.Controls.Add(labelPrivacy);
        flowLayoutPanel.Controls.Add(checkBoxPrivacy);
        resources.ApplyResources(flowLayoutPanel, "flowLayoutPanel");
        flowLayoutPanel.Name = "flowLayoutPanel";
        // 
        // panelAutoRecovery
        // 
        resources.ApplyResources(panelAutoRecovery, "panelAutoRecovery");
        panelAutoRecovery.Controls.Add(checkBoxAutoRecover);
        panelAutoRecovery.Controls.Add(numericUpDownAutoRecoverMinutes);
        panelAutoRecovery.Controls.Add(labelAutoRecoverMinutes);
        panelAutoRecovery.Name = "panelAutoRecovery";
        // 
        // checkBoxEnableChromiumAccessibility
        // 
        resources.ApplyResources(checkBoxEnableChromiumAccessibility, "checkBoxEnableChromiumAccessibility");
        checkBoxEnableChromiumAccessibility.Name = "checkBoxEnableChromiumAccessibility";
        checkBoxEnableChromiumAccessibility.WordWrap = false;
        // 
        // panelSpellingOptions
        // 
        resources.ApplyResources(panelSpellingOptions, "panelSpellingOptions");
        panelSpellingOptions.Controls.Add(buttonSpellingOptions);
        panelSpellingOptions.Controls.Add(buttonAutoCorrectOptions);
        panelSpellingOptions.Name = "panelSpellingOptions";
        // 
        // GeneralOptions
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        BackColor = System.Drawing.Color.White;
        Controls.Add(flowLayoutPanel);
        Name = "GeneralOptions";
        ((System.ComponentModel.ISupportInitialize)numericUpDownAutoRecoverMinutes).EndInit();
        flowLayoutPanel.ResumeLayout(false);
        flowLayoutPanel.PerformLayout();
        panelAutoRecovery.ResumeLayout(false);
        panelAutoRecovery.PerformLayout();
        panelSpellingOptions.ResumeLayout(false);
        panelSpellingOptions.PerformLayout();
        ResumeLayout(false);
    }
}
