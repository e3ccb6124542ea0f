using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Globalization.Internal.UI;

/// <summary>
/// The common part of the translation export options dialogs: the file to write (typed, or chosen
/// through the select button, which the view model answers), a warning line and OK and Cancel.
/// Closing with OK asks the view model first, which may cancel the close.
/// </summary>
internal class TranslationExportOptionsDialog : MetroForm, ITranslationExportOptionsView
{
    protected TextBox fileNameTextBox;
    protected Button fileSelectionButton;
    protected Label translationWarningLabel;
    protected Panel bottomPanel;
    protected Button okButton;
    protected Button cancelButton;

    public event EventHandler SelectNewFileRequested;

    public event EventHandler<FormClosingEventArgs> CloseRequested;

    public TranslationExportOptionsDialog()
    {
        fileNameTextBox = new TextBox { Name = "fileNameTextBox" };
        fileSelectionButton = new Button { Name = "fileSelectionButton", Text = "..." };
        translationWarningLabel = new Label { Name = "translationWarningLabel", AutoSize = true };
        bottomPanel = new Panel { Name = "bottomPanel", Dock = DockStyle.Bottom };
        okButton = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK };
        cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
        bottomPanel.SuspendLayout();
        SuspendLayout();
        fileSelectionButton.Click += (sender, e) => SelectNewFileRequested?.Invoke(this, EventArgs.Empty);
        bottomPanel.Controls.Add(okButton);
        bottomPanel.Controls.Add(cancelButton);
        Controls.Add(fileNameTextBox);
        Controls.Add(fileSelectionButton);
        Controls.Add(translationWarningLabel);
        Controls.Add(bottomPanel);
        AcceptButton = okButton;
        CancelButton = cancelButton;
        bottomPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    public string FileName => fileNameTextBox.Text;

    public void Set(string defaultFileName) => fileNameTextBox.Text = defaultFileName;

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (DialogResult == DialogResult.OK)
            CloseRequested?.Invoke(this, e);
        base.OnFormClosing(e);
    }
}
