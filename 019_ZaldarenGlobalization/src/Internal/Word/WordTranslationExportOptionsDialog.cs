/*
 * Word-specific export options dialog that adds two checkboxes to the shared translation export
 * options dialog and exposes their states as properties. The constructor can relabel the first
 * box. It then either hides the single-table box or wires the two boxes to exclude each other. Set
 * then loads saved settings, the file name and an optional warning.
 */
using System;
using Zaldaren.Globalization;
using Zaldaren.Globalization.Internal.UI;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Globalization.Internal.Word;

/// <summary>
/// Options dialog shown before exporting a translation to Word.
/// </summary>
internal class WordTranslationExportOptionsDialog : TranslationExportOptionsDialog
{
    private System.ComponentModel.IContainer components = null;
    private MetroCheckBox includeOriginalTextColumnCheckBox;
    private MetroCheckBox exportAsSingleTableCheckBox;

    /// <summary>
    /// Gets a value indicating whether to include an original text column in the Word document.
    /// </summary>
    public bool IncludeOriginalTextColumn => includeOriginalTextColumnCheckBox.Checked;

    /// <summary>
    /// Gets a value indicating whether to export all pages in a single table instead of one table per page.
    /// </summary>
    public bool ExportAsSingleTable => exportAsSingleTableCheckBox.Checked;

    /// <summary>
    /// A null or empty label keeps the resource text of the original-column box;
    /// hasSingleTableCheckBox decides whether the second box is shown at all.
    /// </summary>
    public WordTranslationExportOptionsDialog(string alternateOptionLabel = null, bool hasSingleTableCheckBox = false)
    {
        InitializeComponent();

        if (!string.IsNullOrEmpty(alternateOptionLabel))
        {
            includeOriginalTextColumnCheckBox.Text = alternateOptionLabel;
        }

        var code = ZaldarenCultureCodeInfo.CodeToEnum(Configuration.Instances.CultureSetting.Culture.ToString());
        // The switch has only a discard arm, so every culture code gives a width of 425.
        Width = code switch
        {
            _ => 425
        };

        if (!hasSingleTableCheckBox)
        {
            this.exportAsSingleTableCheckBox.Visible = false;
            // Shrinking by the hidden box's height keeps the empty row from leaving a gap.
            Height -= this.exportAsSingleTableCheckBox.Height;
        }
        else
        {
            // Re-position the warning label below the new checkbox
            var location = translationWarningLabel.Location;
            // Location is a Point struct, so it is copied, shifted by the new box's height and
            // assigned back.
            location.Y += exportAsSingleTableCheckBox.Height;
            translationWarningLabel.Location = location;

            // Mutually exclusive: single-table only available without the column
            this.exportAsSingleTableCheckBox.CheckedChanged += delegate (object sender, EventArgs e)
            {
                // Checking single table clears and locks the column box. Unchecking only unlocks
                // it and does not restore its earlier state.
                if (exportAsSingleTableCheckBox.Checked)
                {
                    includeOriginalTextColumnCheckBox.Checked = false;
                    includeOriginalTextColumnCheckBox.Enabled = false;
                }
                else
                {
                    includeOriginalTextColumnCheckBox.Enabled = true;
                }
            };
            this.includeOriginalTextColumnCheckBox.CheckedChanged += delegate (object sender, EventArgs e)
            {
                if (includeOriginalTextColumnCheckBox.Checked)
                {
                    exportAsSingleTableCheckBox.Checked = false;
                    exportAsSingleTableCheckBox.Enabled = false;
                }
                else
                {
                    exportAsSingleTableCheckBox.Enabled = true;
                }
            };
        }
    }

    public void Set(IGlobalizationExportSettings settings, string fileName, string warningMessage)
    {
        // The base overload handles the file name; the checkboxes are then set from the saved Word
        // settings.
        Set(fileName);
        includeOriginalTextColumnCheckBox.Checked = settings.WordIncludeOriginalTextColumn;
        exportAsSingleTableCheckBox.Checked = settings.WordExportSingleTable;
        if (warningMessage == null)
        {
            translationWarningLabel.Visible = false;
            // With no warning, the label's height is removed from the dialog, just as the
            // constructor does for a hidden checkbox.
            Height -= translationWarningLabel.Height;
        }
        else
        {
            translationWarningLabel.Text = warningMessage;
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

    /// <summary>
    /// Resources supply the culture-specific text and layout. Each SetChildIndex(…, 0) moves a
    /// control to the front of the z-order, so the original-column box ends frontmost.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(WordTranslationExportOptionsDialog));
        this.includeOriginalTextColumnCheckBox = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        this.exportAsSingleTableCheckBox = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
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
        // okButton
        // 
        resources.ApplyResources(this.okButton, "okButton");
        // 
        // includeOriginalTextColumnCheckBox
        //
        resources.ApplyResources(this.includeOriginalTextColumnCheckBox, "includeOriginalTextColumnCheckBox");
        this.includeOriginalTextColumnCheckBox.Name = "includeOriginalTextColumnCheckBox";
        this.includeOriginalTextColumnCheckBox.WordWrap = true;
        //
        // exportAsSingleTableCheckBox
        //
        resources.ApplyResources(this.exportAsSingleTableCheckBox, "exportAsSingleTableCheckBox");
        this.exportAsSingleTableCheckBox.Name = "exportAsSingleTableCheckBox";
        this.exportAsSingleTableCheckBox.WordWrap = true;
        //
        // WordTranslationExportOptionsDialog
        //
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.includeOriginalTextColumnCheckBox);
        this.Controls.Add(this.exportAsSingleTableCheckBox);
        this.Name = "WordTranslationExportOptionsDialog";
        this.Controls.SetChildIndex(this.translationWarningLabel, 0);
        this.Controls.SetChildIndex(this.fileNameTextBox, 0);
        this.Controls.SetChildIndex(this.fileSelectionButton, 0);
        this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.Controls.SetChildIndex(this.includeOriginalTextColumnCheckBox, 0);
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
