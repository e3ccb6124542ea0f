namespace Zaldaren.Design.UI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Windows.Forms;
    using Windows.Forms.Metro;
    using Windows.Forms.Forms;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Text;

    /// <summary>
    /// The bullets and numbering settings of the text being edited: the kind of list (none,
    /// bullets, numbers, letters, roman numerals), how a number is closed (period or parentheses)
    /// and the number the list starts at. It opens on the selection's paragraph format; OK sets the
    /// chosen format on the selection's paragraphs as one undo step.
    /// </summary>
    public sealed class NumberingDialog : MetroDialog
    {
        private readonly MetroComboBox comboBoxNumbering = new() { Location = new Point(20, 20), Size = new Size(220, 24) };
        private readonly MetroLabel labelStyle = new() { AutoSize = true, Location = new Point(20, 60) };
        private readonly MetroComboBox comboBoxStyle = new() { Location = new Point(120, 56), Size = new Size(120, 24) };
        private readonly MetroNumericUpDown numericStart = new() { Location = new Point(120, 92), Size = new Size(80, 24), Minimum = 1, Maximum = 32767, DecimalPlaces = 0 };

        private NumberingDialog()
        {
            SuspendLayout();
            labelStyle.Text = Properties.Resources.Style;
            Controls.AddRange(new Control[] { comboBoxNumbering, labelStyle, comboBoxStyle, numericStart });
            comboBoxNumbering.LoadEnum(typeof(Numbering), new List<object> { Numbering.Indeterminate, Numbering.Unicode });
            comboBoxStyle.LoadEnum(typeof(NumberingStyle), new List<object> { NumberingStyle.Indeterminate, NumberingStyle.None, NumberingStyle.Continue, NumberingStyle.Start });
            comboBoxNumbering.SelectedIndexChanged += (_, _) => UpdateEnabled();
            okButton.DialogResult = DialogResult.OK;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Text = Properties.Resources.NumberingSettings;
            ShowHelpLink = false;
            ClientSize = new Size(280, 130 + BottomPanelHeight);
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }

        private Numbering SelectedNumbering => comboBoxNumbering.SelectedEnum is Numbering numbering ? numbering : Numbering.None;

        /// <summary>
        /// Shows the dialog for the editor's selection; nothing happens without an editor. False
        /// when the author cancelled.
        /// </summary>
        public static bool Show(ITextEditor editor)
        {
            if (editor == null)
            {
                return false;
            }

            NumberingFormat current = editor.Control.Document.Selection.Paragraph.GetNumberingFormat();
            using var dialog = new NumberingDialog();
            dialog.comboBoxNumbering.SelectedEnum = current.Numbering is Numbering.Indeterminate or Numbering.Unicode ? Numbering.None : current.Numbering;
            dialog.comboBoxStyle.SelectedEnum = current.NumberingStyle is NumberingStyle.RightParenthesis or NumberingStyle.EncloseInParenthesis ? current.NumberingStyle : NumberingStyle.Period;
            dialog.numericStart.Value = Math.Max(1, current.NumberingStart ?? 1);
            dialog.UpdateEnabled();

            if (dialog.ShowDialog(MainFormBase.Current) != DialogResult.OK)
            {
                return false;
            }

            Numbering numbering = dialog.SelectedNumbering;
            NumberingFormat format = numbering == Numbering.Bullet
                ? new NumberingFormat(current.BulletChar ?? '•', current.BulletFont)
                : new NumberingFormat(numbering, (NumberingStyle)dialog.comboBoxStyle.SelectedEnum, (int)dialog.numericStart.Value);

            using (FormatterContext.BeginUndoGrouping(Properties.Resources.NumberingSettings))
            {
                editor.Control.Document.Selection.Paragraph.SetNumberingFormat(format);
            }

            editor.Invalidate();
            return true;
        }

        /// <summary>The style and start only apply to numbered lists.</summary>
        private void UpdateEnabled()
        {
            bool numbered = SelectedNumbering is not (Numbering.None or Numbering.Bullet);
            comboBoxStyle.Enabled = numbered;
            numericStart.Enabled = numbered;
        }
    }
}
