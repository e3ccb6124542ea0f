using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// Lists the user's custom dictionaries: creates, adds, edits, removes them from the list and
    /// deletes their files.
    /// </summary>
    public sealed class Dictionaries : BaseDialogForm
    {
        private const string LexiconFilter = "*.tlx|*.tlx";

        private readonly SpellChecker spellchecker;
        private bool modified;

        private MetroListBox listBoxLexicons;
        private MetroButton buttonNew;
        private MetroButton buttonAdd;
        private MetroButton buttonEdit;
        private MetroButton buttonRemove;
        private MetroButton buttonDelete;

        public Dictionaries(SpellChecker spellChecker)
        {
            InitializeComponent();
            spellchecker = spellChecker;
        }

        /// <summary>
        /// Returns true when the list of dictionaries or the words of one changed.
        /// </summary>
        public static bool ShowLexicons(SpellChecker spellChecker)
        {
            using (var dictionaries = new Dictionaries(spellChecker))
            {
                dictionaries.ShowDialog(ActiveForm);
                return dictionaries.modified;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Icon = ZaldarenApplication.Icon;
            learnMoreLabel.Visible = false;
            FillList();
        }

        private void InitializeComponent()
        {
            listBoxLexicons = new MetroListBox { Location = new Point(12, 12), Size = new Size(300, 200) };
            buttonNew = new MetroButton { Text = Properties.Resources.CreateNew, Location = new Point(322, 12) };
            buttonAdd = new MetroButton { Text = Properties.Resources.AndAdd, Location = new Point(322, 44) };
            buttonEdit = new MetroButton { Text = Properties.Resources.AndChange, Location = new Point(322, 76) };
            buttonRemove = new MetroButton { Text = Properties.Resources.RemoveFromList, Location = new Point(322, 108) };
            buttonDelete = new MetroButton { Text = Properties.Resources.DeleteFromSystem, Location = new Point(322, 140) };

            listBoxLexicons.SelectedIndexChanged += (s, e) => CheckButtons();
            listBoxLexicons.DoubleClick += buttonEdit_Click;
            buttonNew.Click += buttonNew_Click;
            buttonAdd.Click += buttonAdd_Click;
            buttonEdit.Click += buttonEdit_Click;
            buttonRemove.Click += buttonRemove_Click;
            buttonDelete.Click += buttonDelete_Click;
            cancelButton.Visible = false;

            Text = Properties.Resources.Custom;
            Name = nameof(Dictionaries);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(460, 270);
            Controls.AddRange(new Control[] { listBoxLexicons, buttonNew, buttonAdd, buttonEdit, buttonRemove, buttonDelete });
        }

        private string SelectedLexicon => listBoxLexicons.SelectedItem as string;

        private void FillList()
        {
            listBoxLexicons.Items.Clear();
            listBoxLexicons.Items.AddRange(spellchecker.UserLexiconFiles);
            if (listBoxLexicons.Items.Count > 0)
                listBoxLexicons.SelectedIndex = 0;
            CheckButtons();
        }

        private void CheckButtons()
        {
            bool selected = SelectedLexicon != null;
            buttonEdit.Enabled = selected;
            buttonRemove.Enabled = selected;
            buttonDelete.Enabled = selected;
        }

        private void AddLexicon(string path)
        {
            spellchecker.AddLexicon(path);
            modified = true;
            FillList();
            listBoxLexicons.SelectedIndex = listBoxLexicons.Items.IndexOf(Path.GetFullPath(path));
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = LexiconFilter, InitialDirectory = SpellChecker.UserLexiconPath })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                SpellChecker.CreateLexicon(dialog.FileName);
                AddLexicon(dialog.FileName);
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = LexiconFilter, InitialDirectory = SpellChecker.UserLexiconPath })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddLexicon(dialog.FileName);
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            if (SelectedLexicon != null && Words.ShowWords(spellchecker, SelectedLexicon))
                modified = true;
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (SelectedLexicon == null)
                return;
            spellchecker.RemoveLexicon(SelectedLexicon);
            modified = true;
            FillList();
        }

        /// <summary>
        /// Takes the dictionary off the list and deletes its file, after the user confirms.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            string lexicon = SelectedLexicon;
            if (lexicon == null)
                return;
            if (MessageBoxEx.Show(Properties.Resources.ConfirmDeleteCustomDictionary, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            spellchecker.RemoveLexicon(lexicon);
            modified = true;
            FillList();
            try
            {
                File.Delete(lexicon);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MessageBoxEx.Show(Properties.Resources.CanNotDeleteFile, Properties.Resources.ErrorDeletingFile, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
