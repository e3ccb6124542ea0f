namespace Zaldaren.Design.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Windows.Forms;
    using Windows.Forms.Metro;

    /// <summary>
    /// A dialog asking for one string (a name): a label with the prompt above a text box. OK runs
    /// the caller's validator on the trimmed text, which warns and returns false to keep the dialog
    /// open; the text is handed back only when it passes.
    /// </summary>
    public sealed class StringValidatorForm : MetroDialog
    {
        private readonly MetroLabel labelPrompt;
        private readonly MetroTextBox textBoxValue;
        private readonly Func<string, bool> validator;

        private StringValidatorForm(string prompt, string title, string helpLinkText, Func<string, bool> validator)
        {
            this.validator = validator;

            SuspendLayout();
            labelPrompt = new MetroLabel
            {
                AutoSize = true,
                Location = new Point(20, 20),
                Name = "labelPrompt",
                Text = prompt,
            };
            textBoxValue = new MetroTextBox
            {
                Location = new Point(20, 46),
                Name = "textBoxValue",
                Size = new Size(340, 24),
                Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right,
            };
            Controls.Add(labelPrompt);
            Controls.Add(textBoxValue);
            okButton.DialogResult = DialogResult.None;
            okButton.Click += OkButton_Click;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Text = title;
            HelpLinkText = helpLinkText;
            ShowHelpLink = !string.IsNullOrEmpty(helpLinkText);
            ClientSize = new Size(380, 90 + BottomPanelHeight);
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Shows the dialog with <paramref name="value"/> in the box. True when the user accepted a
        /// value that <paramref name="validator"/> passed; <paramref name="value"/> then holds it.
        /// On cancel it is left as it was.
        /// </summary>
        public static bool ShowStringValidatorForm(IWin32Window owner, ref string value, string prompt, string title, string helpLinkText, Func<string, bool> validator)
        {
            using var form = new StringValidatorForm(prompt, title, helpLinkText, validator);
            form.textBoxValue.Text = value;
            form.textBoxValue.SelectAll();
            if (form.ShowDialog(owner) != DialogResult.OK)
            {
                return false;
            }

            value = form.textBoxValue.Text.Trim();
            return true;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The dialog stays open while the validator rejects the text (it tells the user why).
            DialogResult = validator == null || validator(textBoxValue.Text.Trim()) ? DialogResult.OK : DialogResult.None;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            textBoxValue.Focus();
        }
    }
}
