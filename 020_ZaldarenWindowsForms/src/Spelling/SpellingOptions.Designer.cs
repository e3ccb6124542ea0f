using System;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Spelling
{
    partial class SpellingOptions
    {
        private MetroCheckBox checkBoxHideErrors;
        private MetroCheckBox checkBoxIgnoreUppercase;
        private MetroCheckBox checkBoxIgnoreNumbers;
        private MetroCheckBox checkBoxIgnoreAddresses;
        private MetroCheckBox checkBoxIgnoreCapitalized;
        private MetroCheckBox checkBoxIgnoreMixedCase;
        private MetroCheckBox checkBoxReportDoubledWords;
        private MetroCheckBox checkBoxCaseSensitive;
        private MetroCheckBox checkBoxPhonetic;
        private MetroCheckBox checkBoxTypographical;
        private MetroCheckBox checkBoxAutoCorrect;
        private MetroLabel labelLanguage;
        private MetroComboBox comboBoxLanguage;
        private MetroButton buttonCustom;
        private System.ComponentModel.IContainer components = null;

        private MetroCheckBox checkBoxSuggestSplitWords;
        private MetroCheckBox checkBoxAccented;
        private MetroCheckBox checkBoxHTML;
        private MetroButton buttonDefaults;
        private System.Windows.Forms.ToolTip toolTip;
        private MetroButton buttonAutoCorrect;    
        private MetroLabel metroLabel1;
        private MetroLabel labelDictionaries;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpellingOptions));
            this.checkBoxHideErrors = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxIgnoreUppercase = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxIgnoreNumbers = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxIgnoreAddresses = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxIgnoreCapitalized = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxIgnoreMixedCase = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxReportDoubledWords = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxCaseSensitive = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxPhonetic = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxTypographical = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxAutoCorrect = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.labelLanguage = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxLanguage = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.buttonCustom = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.checkBoxSuggestSplitWords = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxAccented = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxHTML = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.buttonDefaults = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonAutoCorrect = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.metroLabel1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelDictionaries = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Controls.Add(this.buttonDefaults);
            this.toolTip.SetToolTip(this.bottomPanel, resources.GetString("bottomPanel.ToolTip"));
            this.bottomPanel.Controls.SetChildIndex(this.cancelButton, 0);
            this.bottomPanel.Controls.SetChildIndex(this.learnMoreLabel, 0);
            this.bottomPanel.Controls.SetChildIndex(this.okButton, 0);
            this.bottomPanel.Controls.SetChildIndex(this.buttonDefaults, 0);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.toolTip.SetToolTip(this.cancelButton, resources.GetString("cancelButton.ToolTip"));
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolTip.SetToolTip(this.okButton, resources.GetString("okButton.ToolTip"));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            this.toolTip.SetToolTip(this.learnMoreLabel, resources.GetString("learnMoreLabel.ToolTip"));
            // 
            // checkBoxHideErrors
            // 
            resources.ApplyResources(this.checkBoxHideErrors, "checkBoxHideErrors");
            this.checkBoxHideErrors.Name = "checkBoxHideErrors";
            this.checkBoxHideErrors.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxHideErrors, resources.GetString("checkBoxHideErrors.ToolTip"));
            this.checkBoxHideErrors.WordWrap = false;
            this.checkBoxHideErrors.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxHideErrors.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxIgnoreUppercase
            // 
            resources.ApplyResources(this.checkBoxIgnoreUppercase, "checkBoxIgnoreUppercase");
            this.checkBoxIgnoreUppercase.Name = "checkBoxIgnoreUppercase";
            this.checkBoxIgnoreUppercase.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxIgnoreUppercase, resources.GetString("checkBoxIgnoreUppercase.ToolTip"));
            this.checkBoxIgnoreUppercase.WordWrap = false;
            this.checkBoxIgnoreUppercase.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxIgnoreUppercase.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxIgnoreNumbers
            // 
            resources.ApplyResources(this.checkBoxIgnoreNumbers, "checkBoxIgnoreNumbers");
            this.checkBoxIgnoreNumbers.Name = "checkBoxIgnoreNumbers";
            this.checkBoxIgnoreNumbers.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxIgnoreNumbers, resources.GetString("checkBoxIgnoreNumbers.ToolTip"));
            this.checkBoxIgnoreNumbers.WordWrap = false;
            this.checkBoxIgnoreNumbers.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxIgnoreNumbers.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxIgnoreAddresses
            // 
            resources.ApplyResources(this.checkBoxIgnoreAddresses, "checkBoxIgnoreAddresses");
            this.checkBoxIgnoreAddresses.Name = "checkBoxIgnoreAddresses";
            this.checkBoxIgnoreAddresses.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxIgnoreAddresses, resources.GetString("checkBoxIgnoreAddresses.ToolTip"));
            this.checkBoxIgnoreAddresses.WordWrap = false;
            this.checkBoxIgnoreAddresses.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxIgnoreAddresses.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxIgnoreCapitalized
            // 
            resources.ApplyResources(this.checkBoxIgnoreCapitalized, "checkBoxIgnoreCapitalized");
            this.checkBoxIgnoreCapitalized.Name = "checkBoxIgnoreCapitalized";
            this.checkBoxIgnoreCapitalized.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxIgnoreCapitalized, resources.GetString("checkBoxIgnoreCapitalized.ToolTip"));
            this.checkBoxIgnoreCapitalized.WordWrap = false;
            this.checkBoxIgnoreCapitalized.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxIgnoreCapitalized.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxIgnoreMixedCase
            // 
            resources.ApplyResources(this.checkBoxIgnoreMixedCase, "checkBoxIgnoreMixedCase");
            this.checkBoxIgnoreMixedCase.Name = "checkBoxIgnoreMixedCase";
            this.checkBoxIgnoreMixedCase.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxIgnoreMixedCase, resources.GetString("checkBoxIgnoreMixedCase.ToolTip"));
            this.checkBoxIgnoreMixedCase.WordWrap = false;
            this.checkBoxIgnoreMixedCase.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxIgnoreMixedCase.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxReportDoubledWords
            // 
            resources.ApplyResources(this.checkBoxReportDoubledWords, "checkBoxReportDoubledWords");
            this.checkBoxReportDoubledWords.Name = "checkBoxReportDoubledWords";
            this.checkBoxReportDoubledWords.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxReportDoubledWords, resources.GetString("checkBoxReportDoubledWords.ToolTip"));
            this.checkBoxReportDoubledWords.WordWrap = false;
            this.checkBoxReportDoubledWords.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxReportDoubledWords.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxCaseSensitive
            // 
            resources.ApplyResources(this.checkBoxCaseSensitive, "checkBoxCaseSensitive");
            this.checkBoxCaseSensitive.Name = "checkBoxCaseSensitive";
            this.checkBoxCaseSensitive.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxCaseSensitive, resources.GetString("checkBoxCaseSensitive.ToolTip"));
            this.checkBoxCaseSensitive.WordWrap = false;
            this.checkBoxCaseSensitive.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxCaseSensitive.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxPhonetic
            // 
            resources.ApplyResources(this.checkBoxPhonetic, "checkBoxPhonetic");
            this.checkBoxPhonetic.Name = "checkBoxPhonetic";
            this.checkBoxPhonetic.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxPhonetic, resources.GetString("checkBoxPhonetic.ToolTip"));
            this.checkBoxPhonetic.WordWrap = false;
            this.checkBoxPhonetic.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxPhonetic.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxTypographical
            // 
            resources.ApplyResources(this.checkBoxTypographical, "checkBoxTypographical");
            this.checkBoxTypographical.Name = "checkBoxTypographical";
            this.checkBoxTypographical.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxTypographical, resources.GetString("checkBoxTypographical.ToolTip"));
            this.checkBoxTypographical.WordWrap = false;
            this.checkBoxTypographical.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxTypographical.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxAutoCorrect
            // 
            resources.ApplyResources(this.checkBoxAutoCorrect, "checkBoxAutoCorrect");
            this.checkBoxAutoCorrect.Name = "checkBoxAutoCorrect";
            this.checkBoxAutoCorrect.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxAutoCorrect, resources.GetString("checkBoxAutoCorrect.ToolTip"));
            this.checkBoxAutoCorrect.WordWrap = false;
            this.checkBoxAutoCorrect.CheckedChanged += new System.EventHandler(this.checkBoxAutoCorrect_CheckedChanged);
            this.checkBoxAutoCorrect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // labelLanguage
            // 
            resources.ApplyResources(this.labelLanguage, "labelLanguage");
            this.labelLanguage.Name = "labelLanguage";
            this.toolTip.SetToolTip(this.labelLanguage, resources.GetString("labelLanguage.ToolTip"));
            // 
            // comboBoxLanguage
            // 
            resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Sorted = true;
            this.toolTip.SetToolTip(this.comboBoxLanguage, resources.GetString("comboBoxLanguage.ToolTip"));
            this.comboBoxLanguage.SelectionChangeCommitted += new System.EventHandler(this.comboBoxLanguage_SelectionChangeCommitted);
            // 
            // buttonCustom
            // 
            resources.ApplyResources(this.buttonCustom, "buttonCustom");
            this.buttonCustom.Name = "buttonCustom";
            this.toolTip.SetToolTip(this.buttonCustom, resources.GetString("buttonCustom.ToolTip"));
            this.buttonCustom.Click += new System.EventHandler(this.buttonCustom_Click);
            // 
            // checkBoxSuggestSplitWords
            // 
            resources.ApplyResources(this.checkBoxSuggestSplitWords, "checkBoxSuggestSplitWords");
            this.checkBoxSuggestSplitWords.Name = "checkBoxSuggestSplitWords";
            this.checkBoxSuggestSplitWords.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxSuggestSplitWords, resources.GetString("checkBoxSuggestSplitWords.ToolTip"));
            this.checkBoxSuggestSplitWords.WordWrap = false;
            this.checkBoxSuggestSplitWords.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxSuggestSplitWords.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxAccented
            // 
            resources.ApplyResources(this.checkBoxAccented, "checkBoxAccented");
            this.checkBoxAccented.Name = "checkBoxAccented";
            this.checkBoxAccented.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxAccented, resources.GetString("checkBoxAccented.ToolTip"));
            this.checkBoxAccented.WordWrap = false;
            this.checkBoxAccented.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxAccented.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // checkBoxHTML
            // 
            resources.ApplyResources(this.checkBoxHTML, "checkBoxHTML");
            this.checkBoxHTML.Name = "checkBoxHTML";
            this.checkBoxHTML.Tag = "";
            this.toolTip.SetToolTip(this.checkBoxHTML, resources.GetString("checkBoxHTML.ToolTip"));
            this.checkBoxHTML.WordWrap = false;
            this.checkBoxHTML.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxHTML.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            // 
            // buttonDefaults
            // 
            resources.ApplyResources(this.buttonDefaults, "buttonDefaults");
            this.buttonDefaults.Name = "buttonDefaults";
            this.toolTip.SetToolTip(this.buttonDefaults, resources.GetString("buttonDefaults.ToolTip"));
            this.buttonDefaults.Click += new System.EventHandler(this.buttonDefaults_Click);
            // 
            // buttonAutoCorrect
            // 
            resources.ApplyResources(this.buttonAutoCorrect, "buttonAutoCorrect");
            this.buttonAutoCorrect.Name = "buttonAutoCorrect";
            this.toolTip.SetToolTip(this.buttonAutoCorrect, resources.GetString("buttonAutoCorrect.ToolTip"));
            this.buttonAutoCorrect.Click += new System.EventHandler(this.buttonAutoCorrect_Click);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.metroLabel1.Name = "metroLabel1";
            this.toolTip.SetToolTip(this.metroLabel1, resources.GetString("metroLabel1.ToolTip"));
            // 
            // labelDictionaries
            // 
            resources.ApplyResources(this.labelDictionaries, "labelDictionaries");
            this.labelDictionaries.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.labelDictionaries.Name = "labelDictionaries";
            this.toolTip.SetToolTip(this.labelDictionaries, resources.GetString("labelDictionaries.ToolTip"));
            // 
            // SpellingOptions
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelDictionaries);
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.buttonAutoCorrect);
            this.Controls.Add(this.checkBoxIgnoreUppercase);
            this.Controls.Add(this.checkBoxIgnoreNumbers);
            this.Controls.Add(this.checkBoxIgnoreAddresses);
            this.Controls.Add(this.checkBoxIgnoreCapitalized);
            this.Controls.Add(this.checkBoxIgnoreMixedCase);
            this.Controls.Add(this.checkBoxReportDoubledWords);
            this.Controls.Add(this.checkBoxCaseSensitive);
            this.Controls.Add(this.checkBoxPhonetic);
            this.Controls.Add(this.checkBoxTypographical);
            this.Controls.Add(this.checkBoxAutoCorrect);
            this.Controls.Add(this.checkBoxSuggestSplitWords);
            this.Controls.Add(this.checkBoxAccented);
            this.Controls.Add(this.checkBoxHTML);
            this.Controls.Add(this.checkBoxHideErrors);
            this.Controls.Add(this.comboBoxLanguage);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.buttonCustom);
            this.Name = "SpellingOptions";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.SpellingOptions_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpellingOptions_MouseMove);
            this.Controls.SetChildIndex(this.buttonCustom, 0);
            this.Controls.SetChildIndex(this.labelLanguage, 0);
            this.Controls.SetChildIndex(this.comboBoxLanguage, 0);
            this.Controls.SetChildIndex(this.checkBoxHideErrors, 0);
            this.Controls.SetChildIndex(this.checkBoxHTML, 0);
            this.Controls.SetChildIndex(this.checkBoxAccented, 0);
            this.Controls.SetChildIndex(this.checkBoxSuggestSplitWords, 0);
            this.Controls.SetChildIndex(this.checkBoxAutoCorrect, 0);
            this.Controls.SetChildIndex(this.checkBoxTypographical, 0);
            this.Controls.SetChildIndex(this.checkBoxPhonetic, 0);
            this.Controls.SetChildIndex(this.checkBoxCaseSensitive, 0);
            this.Controls.SetChildIndex(this.checkBoxReportDoubledWords, 0);
            this.Controls.SetChildIndex(this.checkBoxIgnoreMixedCase, 0);
            this.Controls.SetChildIndex(this.checkBoxIgnoreCapitalized, 0);
            this.Controls.SetChildIndex(this.checkBoxIgnoreAddresses, 0);
            this.Controls.SetChildIndex(this.checkBoxIgnoreNumbers, 0);
            this.Controls.SetChildIndex(this.checkBoxIgnoreUppercase, 0);
            this.Controls.SetChildIndex(this.buttonAutoCorrect, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.metroLabel1, 0);
            this.Controls.SetChildIndex(this.labelDictionaries, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
