using System.ComponentModel;
using Zaldaren.Globalization.Internal.UI;

namespace Zaldaren.Globalization.Internal.Xliff;

partial class XliffTranslationExportOptionsDialog
{
    /// <summary>
    ///     Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///     Required method for Designer support - do not modify
    ///     the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(XliffTranslationExportOptionsDialog));
        this.sourceLanguageLabel = new System.Windows.Forms.Label();
        this.sourceCultureComboBox = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.conformanceLevelLabel = new System.Windows.Forms.Label();
        this.conformanceLevelComboBox = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.xliffVersionWarningLabel = new System.Windows.Forms.Label();
        this.bottomPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // fileNameTextBox
        // 
        resources.ApplyResources(this.fileNameTextBox, "fileNameTextBox");
        // 
        // fileSelectionButton
        // 
        resources.ApplyResources(this.fileSelectionButton, "fileSelectionButton");
        // 
        // translationWarningLabel
        // 
        resources.ApplyResources(this.translationWarningLabel, "translationWarningLabel");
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
        // sourceLanguageLabel
        // 
        resources.ApplyResources(this.sourceLanguageLabel, "sourceLanguageLabel");
        this.sourceLanguageLabel.Name = "sourceLanguageLabel";
        // 
        // sourceCultureComboBox
        // 
        this.sourceCultureComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.sourceCultureComboBox.FormattingEnabled = true;
        resources.ApplyResources(this.sourceCultureComboBox, "sourceCultureComboBox");
        this.sourceCultureComboBox.Name = "sourceCultureComboBox";
        this.sourceCultureComboBox.ShowMnemonic = false;
        // 
        // conformanceLevelLabel
        // 
        resources.ApplyResources(this.conformanceLevelLabel, "conformanceLevelLabel");
        this.conformanceLevelLabel.Name = "conformanceLevelLabel";
        // 
        // conformanceLevelComboBox
        // 
        this.conformanceLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.conformanceLevelComboBox.FormattingEnabled = true;
        resources.ApplyResources(this.conformanceLevelComboBox, "conformanceLevelComboBox");
        this.conformanceLevelComboBox.Name = "conformanceLevelComboBox";
        this.conformanceLevelComboBox.ShowMnemonic = false;
        // 
        // xliffVersionWarningLabel
        // 
        resources.ApplyResources(this.xliffVersionWarningLabel, "xliffVersionWarningLabel");
        this.xliffVersionWarningLabel.Name = "xliffVersionWarningLabel";
        // 
        // XliffTranslationExportOptionsDialog
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.conformanceLevelComboBox);
        this.Controls.Add(this.sourceCultureComboBox);
        this.Controls.Add(this.conformanceLevelLabel);
        this.Controls.Add(this.sourceLanguageLabel);
        this.Controls.Add(this.xliffVersionWarningLabel);
        this.Name = "XliffTranslationExportOptionsDialog";
        this.Controls.SetChildIndex(this.xliffVersionWarningLabel, 0);
        this.Controls.SetChildIndex(this.translationWarningLabel, 0);
        this.Controls.SetChildIndex(this.fileNameTextBox, 0);
        this.Controls.SetChildIndex(this.fileSelectionButton, 0);
        this.Controls.SetChildIndex(this.sourceLanguageLabel, 0);
        this.Controls.SetChildIndex(this.conformanceLevelLabel, 0);
        this.Controls.SetChildIndex(this.sourceCultureComboBox, 0);
        this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.Controls.SetChildIndex(this.conformanceLevelComboBox, 0);
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    protected System.Windows.Forms.Label sourceLanguageLabel;
    protected Windows.Forms.Metro.MetroComboBox sourceCultureComboBox;
    protected System.Windows.Forms.Label conformanceLevelLabel;
    protected Windows.Forms.Metro.MetroComboBox conformanceLevelComboBox;
    private System.Windows.Forms.Label xliffVersionWarningLabel;
}
