/*
 * Asks which of the given cultures is being imported, listing them by native name in a drop-down
 * whose index doubles as the index into the culture array. OK is enabled only while an item is
 * selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Globalization.Internal.Word;

public class TranslationLanguageSelectDialog : BaseDialogForm
{

    public TranslationLanguageSelectDialog(CultureInfo[] cultureInfos)
    {
        InitializeComponent();

        CultureInfos = cultureInfos;

        // Items are added in array order, which keeps combo index i pointing at CultureInfos[i]
        // for SelectedCultureInfo.
        languageComboBox.Items.AddRange(cultureInfos.Select(info => info.DisplayNativeName()).ToArray());
    }

    private CultureInfo[] CultureInfos;

    private IContainer components;

    private Label languageComboBoxLabel;

    private MetroComboBox languageComboBox;

    private void languageComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        // OK starts disabled in InitializeComponent; SelectedIndex -1 means no item is chosen.
        okButton.Enabled = languageComboBox.SelectedIndex != -1;
    }

    public CultureInfo SelectedCultureInfo
    {
        get
        {
            if (languageComboBox.SelectedIndex < 0 || languageComboBox.SelectedIndex >= CultureInfos.Length)
                return null;

            return CultureInfos[languageComboBox.SelectedIndex];
        }
        set
        {
            if (value != null)
            {
                for (var i = 0; i < CultureInfos.Length; i++)
                {
                    // Matches by culture Name, so another instance of the same culture still
                    // selects it; null or no match falls through to -1, clearing the selection.
                    if (CultureInfos[i].Name == value.Name)
                    {
                        languageComboBox.SelectedIndex = i;
                        return;
                    }
                }
            }

            languageComboBox.SelectedIndex = -1;
        }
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
        languageComboBoxLabel = new Label();
        languageComboBox = new MetroComboBox();
        bottomPanel.SuspendLayout();
        SuspendLayout();

        // bottomPanel
        bottomPanel.Location = new Point(0, 120);
        bottomPanel.Size = new Size(395, 69);

        // cancelButton
        cancelButton.Location = new Point(302, 18);

        // okButton
        okButton.Enabled = false;
        okButton.Location = new Point(214, 18);

        // learnMoreLabel
        learnMoreLabel.Size = new Size(159, 24);

        // languageComboBoxLabel
        languageComboBoxLabel.AutoSize = true;
        languageComboBoxLabel.Location = new Point(12, 17);
        languageComboBoxLabel.Name = "languageComboBoxLabel";
        languageComboBoxLabel.Size = new Size(288, 25);
        languageComboBoxLabel.TabIndex = 1;
        languageComboBoxLabel.Text = "What language are you importing?";

        // languageComboBox
        languageComboBox.FormattingEnabled = true;
        languageComboBox.Location = new Point(17, 61);
        languageComboBox.Name = "languageComboBox";
        languageComboBox.ShowMnemonic = false;
        languageComboBox.Size = new Size(360, 30);
        languageComboBox.TabIndex = 2;
        languageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        languageComboBox.SelectedIndexChanged += languageComboBox_SelectedIndexChanged;

        // TranslationLanguageSelectDialog
        ClientSize = new Size(395, 189);
        Controls.Add(languageComboBox);
        Controls.Add(languageComboBoxLabel);
        Name = "TranslationLanguageSelectDialog";
        Text = "Select Import Language";
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(languageComboBoxLabel, 0);
        Controls.SetChildIndex(languageComboBox, 0);
        bottomPanel.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
