/*
 * Dialog that lists import result lines in five groups. A combo box picks which group, or all of
 * them, a read-only text box shows. The constructor fills the combo from the ImportSupportLevel
 * enum, then inserts "all" at index 0 and internal errors at index 5. The selection handler maps
 * those indices to the matching list. On load the dialog selects internal errors if there are any.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Import.PowerPoint;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.Import.PowerPoint
{
    public sealed class ImportErrorDialog : BaseDialogForm
    {
        /// <summary>
        /// TextBox that swallows key presses, so that its text
        /// can be read but not edited.
        /// </summary>
        private sealed class CustomTextBox : TextBox
        {
            protected override void OnKeyDown(KeyEventArgs e)
            {
                // The base OnKeyDown is also skipped, so KeyDown handlers attached to this box are
                // not raised.
                e.SuppressKeyPress = true;
            }
        }

        private readonly List<string> nativeLines;
        private readonly List<string> imageLines;
        private readonly List<string> importLines;
        private readonly List<string> droppedLines;
        private readonly List<string> errorLines;
        private readonly List<string> allLines;

        private IContainer components;
        private LabelEx labelErrorType;
        private ComboBoxEx comboBoxErrorType;
        private CustomTextBox textBoxErrors;

        /// <summary>
        /// The five lists are kept by reference, but allLines is built once here, so later changes
        /// to a given list show in its own view and not in the combined one.
        /// </summary>
        public ImportErrorDialog(List<string> nativeLines, List<string> imageLines, List<string> droppedLines, List<string> errorLines, List<string> importLines) : base()
        {
            InitializeComponent();

            Zaldaren.Windows.Forms.Common.FillComboBox(comboBoxErrorType, typeof(ImportSupportLevel), null);
            comboBoxErrorType.Items.Insert(0, Properties.Resources.AllErrors);
            // Index 5 exists only if FillComboBox added at least four items; otherwise Insert
            // throws ArgumentOutOfRangeException. The selection switch expects enum entries at
            // indices 1 to 4.
            comboBoxErrorType.Items.Insert(5, Properties.Resources.InternalErrors);

            this.nativeLines = nativeLines;
            this.imageLines = imageLines;
            this.droppedLines = droppedLines;
            this.errorLines = errorLines;
            this.importLines = importLines;

            // Combined order is native, image, dropped, internal errors, then import lines; this
            // is not the combo order, where import comes at 4 and errors at 5.
            allLines = new List<string>();
            allLines.AddRange(this.nativeLines);
            allLines.AddRange(this.imageLines);
            allLines.AddRange(this.droppedLines);
            allLines.AddRange(this.errorLines);
            allLines.AddRange(this.importLines);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            System.Media.SystemSounds.Asterisk.Play();

            // Setting SelectedIndex from its initial -1 raises SelectedIndexChanged, which is what
            // first fills the text box.
            if (errorLines.Count == 0)
            {
                comboBoxErrorType.SelectedIndex = 0;
            }
            else
            {
                comboBoxErrorType.SelectedIndex = 5;
            }
        }

        /// <summary>
        /// Both buttons only close the form; no DialogResult is set here.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void comboBoxEx1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Resets the colour first so the red set for internal errors does not carry over to
            // other lists.
            textBoxErrors.ResetForeColor();
            // An index of -1 or above 5 matches no case and leaves the current text in place.
            switch (comboBoxErrorType.SelectedIndex)
            {
                case 0:
                    textBoxErrors.Lines = allLines.ToArray();
                    break;
                case 1:
                    textBoxErrors.Lines = nativeLines.ToArray();
                    break;
                case 2:
                    textBoxErrors.Lines = imageLines.ToArray();
                    break;
                case 3:
                    textBoxErrors.Lines = droppedLines.ToArray();
                    break;
                case 4:
                    textBoxErrors.Lines = importLines.ToArray();
                    break;
                case 5:
                    textBoxErrors.Lines = errorLines.ToArray();
                    textBoxErrors.ForeColor = Color.Red;
                    break;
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
        /// Lays out the dialog's own controls and adjusts bottomPanel, the buttons and
        /// learnMoreLabel, which this method does not create. Each SetChildIndex call moves a
        /// control to the top of the z-order, so bottomPanel, moved last, ends up in front.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelErrorType = new LabelEx();
            this.comboBoxErrorType = new ComboBoxEx();
            this.textBoxErrors = new CustomTextBox();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // bottomPanel
            //
            this.bottomPanel.AccessibleName = "bottomPanel";
            this.bottomPanel.Cursor = Cursors.Default;
            this.bottomPanel.Location = new Point(0, 374);
            this.bottomPanel.Size = new Size(594, 76);
            //
            // cancelButton
            //
            this.cancelButton.AccessibleName = "cancelButton";
            this.cancelButton.Location = new Point(483, 20);
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            //
            // okButton
            //
            this.okButton.AccessibleName = "okButton";
            this.okButton.Location = new Point(397, 20);
            this.okButton.Click += new EventHandler(this.okButton_Click);
            //
            // learnMoreLabel
            //
            this.learnMoreLabel.AccessibleName = "learnMoreLabel";
            this.learnMoreLabel.Size = new Size(213, 24);
            this.learnMoreLabel.Text = "Learn more about importing...";
            //
            // labelErrorType
            //
            this.labelErrorType.AllowWrapping = true;
            this.labelErrorType.AutoSize = true;
            this.labelErrorType.BackColor = Color.Transparent;
            this.labelErrorType.Location = new Point(12, 17);
            this.labelErrorType.Name = "labelErrorType";
            this.labelErrorType.Size = new Size(145, 17);
            this.labelErrorType.TabIndex = 2;
            this.labelErrorType.Text = "Show shapes that were:";
            //
            // comboBoxErrorType
            //
            this.comboBoxErrorType.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboBoxErrorType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxErrorType.FormattingEnabled = true;
            this.comboBoxErrorType.Location = new Point(163, 14);
            this.comboBoxErrorType.Name = "comboBoxErrorType";
            this.comboBoxErrorType.Size = new Size(424, 26);
            this.comboBoxErrorType.TabIndex = 3;
            this.comboBoxErrorType.SelectedIndexChanged += new EventHandler(this.comboBoxEx1_SelectedIndexChanged);
            //
            // textBoxErrors
            //
            this.textBoxErrors.BackColor = Color.White;
            this.textBoxErrors.Location = new Point(8, 46);
            this.textBoxErrors.MinimumSize = new Size(579, 202);
            this.textBoxErrors.Multiline = true;
            this.textBoxErrors.Name = "textBoxErrors";
            this.textBoxErrors.ScrollBars = ScrollBars.Vertical;
            this.textBoxErrors.Size = new Size(579, 315);
            this.textBoxErrors.TabIndex = 5;
            //
            // ImportErrorDialog
            //
            this.ClientSize = new Size(594, 450);
            this.Controls.Add(this.textBoxErrors);
            this.Controls.Add(this.comboBoxErrorType);
            this.Controls.Add(this.labelErrorType);
            this.Name = "ImportErrorDialog";
            this.Text = "Import Results (Test Only)";
            this.Controls.SetChildIndex(this.labelErrorType, 0);
            this.Controls.SetChildIndex(this.comboBoxErrorType, 0);
            this.Controls.SetChildIndex(this.textBoxErrors, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
