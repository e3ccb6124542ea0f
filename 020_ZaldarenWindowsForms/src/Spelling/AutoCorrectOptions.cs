using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// Edits the autocorrect entries: a word and the text that replaces it as it is typed.
    /// Changes are buffered and written to the lexicons only on OK.
    /// </summary>
    public sealed class AutoCorrectOptions : BaseDialogForm
    {
        private readonly SpellChecker spellchecker;
        private readonly List<AutoCorrectWord> deleted = new List<AutoCorrectWord>();
        private readonly Dictionary<string, string> added = new Dictionary<string, string>();

        private MetroLabel labelWord;
        private MetroTextBox textBoxWord;
        private MetroLabel labelReplacement;
        private MetroTextBox textBoxReplacement;
        private MetroListBox listBoxWords;
        private MetroButton buttonAdd;
        private MetroButton buttonDelete;

        public AutoCorrectOptions(SpellChecker spellChecker)
        {
            InitializeComponent();
            spellchecker = spellChecker;
        }

        /// <summary>
        /// Returns true only when OK saved the changes.
        /// </summary>
        public static bool ShowOptions(SpellChecker spellChecker)
        {
            using (var options = new AutoCorrectOptions(spellChecker))
            {
                return options.ShowDialog(ActiveForm) == DialogResult.OK;
            }
        }

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.EditorSpellingAutoCorrect;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Icon = ZaldarenApplication.Icon;
            listBoxWords.Items.AddRange(spellchecker.GetAutoCorrectWords());
            CheckButtons();
        }

        private void InitializeComponent()
        {
            labelWord = new MetroLabel { Text = Properties.Resources.Replace, Location = new Point(12, 12), AutoSize = true };
            textBoxWord = new MetroTextBox { Location = new Point(12, 32), Width = 150 };
            labelReplacement = new MetroLabel { Text = Properties.Resources.AutoCorrect, Location = new Point(172, 12), AutoSize = true };
            textBoxReplacement = new MetroTextBox { Location = new Point(172, 32), Width = 150 };
            listBoxWords = new MetroListBox { Location = new Point(12, 62), Size = new Size(310, 200), DisplayMember = nameof(AutoCorrectWord.Word) };
            buttonAdd = new MetroButton { Text = Properties.Resources.AndAdd, Location = new Point(332, 30) };
            buttonDelete = new MetroButton { Text = Properties.Resources.AndDelete, Location = new Point(332, 62) };

            textBoxWord.TextChanged += (s, e) => CheckButtons();
            textBoxReplacement.TextChanged += (s, e) => CheckButtons();
            listBoxWords.SelectedIndexChanged += listBoxWords_SelectedIndexChanged;
            buttonAdd.Click += buttonAdd_Click;
            buttonDelete.Click += buttonDelete_Click;
            okButton.DialogResult = DialogResult.None;
            okButton.Click += okButton_Click;

            Text = Properties.Resources.AutoCorrect;
            Name = nameof(AutoCorrectOptions);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(440, 320);
            Controls.AddRange(new Control[] { labelWord, textBoxWord, labelReplacement, textBoxReplacement, listBoxWords, buttonAdd, buttonDelete });
        }

        /// <summary>
        /// Delete is enabled for a word in the list; Add (which replaces the entry of the same
        /// word) for a word with a replacement.
        /// </summary>
        private void CheckButtons()
        {
            string word = textBoxWord.Text.Trim();
            buttonDelete.Enabled = IndexOf(word) > -1;
            buttonAdd.Enabled = word.Length > 0 && textBoxReplacement.Text.Trim().Length > 0;
        }

        private int IndexOf(string word)
        {
            for (int i = 0; i < listBoxWords.Items.Count; i++)
            {
                if (((AutoCorrectWord)listBoxWords.Items[i]).Word == word)
                    return i;
            }
            return -1;
        }

        private void listBoxWords_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxWords.Focused && listBoxWords.SelectedItem is AutoCorrectWord entry)
            {
                textBoxWord.Text = entry.Word;
                textBoxReplacement.Text = entry.Replacement;
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            string word = textBoxWord.Text.Trim();
            string replacement = textBoxReplacement.Text.Trim();
            int index = IndexOf(word);
            if (index > -1)
                RemoveAt(index);
            added[word] = replacement;
            listBoxWords.SelectedIndex = listBoxWords.Items.Add(new AutoCorrectWord(word, replacement, -1));
            CheckButtons();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            int index = IndexOf(textBoxWord.Text.Trim());
            if (index < 0)
                return;
            RemoveAt(index);
            CheckButtons();
        }

        private void RemoveAt(int index)
        {
            var entry = (AutoCorrectWord)listBoxWords.Items[index];
            if (!added.Remove(entry.Word))
                deleted.Add(entry);
            listBoxWords.Items.RemoveAt(index);
        }

        /// <summary>
        /// Removed entries leave the lexicon they came from; new ones go to the default lexicon.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            foreach (AutoCorrectWord entry in deleted)
                SpellChecker.DeleteWord(entry.LexID, entry.Word);
            foreach (KeyValuePair<string, string> entry in added)
                SpellChecker.AutoCorrectWord(entry.Key, entry.Value);
            DialogResult = DialogResult.OK;
        }
    }
}
