using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Windows.Forms;
using Metro = Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// Adds or edits one player resource: its title, and either a web address or a file (the
    /// file becomes a project asset). Written from the resources tab that opens it.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public sealed class PlayerResourceEditor : BaseDialogForm
    {
        private readonly Metro.MetroLabel labelTitle = new Metro.MetroLabel { Location = new Point(12, 14), AutoSize = true };
        private readonly Metro.MetroTextBox textBoxTitle = new Metro.MetroTextBox { Location = new Point(12, 34), Width = 456, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly Metro.MetroRadioButton radioUrl = new Metro.MetroRadioButton { Location = new Point(12, 70), AutoSize = true };
        private readonly Metro.MetroTextBox textBoxUrl = new Metro.MetroTextBox { Location = new Point(32, 94), Width = 436, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly Metro.MetroRadioButton radioFile = new Metro.MetroRadioButton { Location = new Point(12, 130), AutoSize = true };
        private readonly Metro.MetroTextBox textBoxFile = new Metro.MetroTextBox { Location = new Point(32, 154), Width = 340, ReadOnly = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly Metro.MetroButton buttonBrowse = new Metro.MetroButton { Location = new Point(380, 152), Width = 88, Anchor = AnchorStyles.Top | AnchorStyles.Right };

        /// <summary>The file chosen with Browse, null while none is.</summary>
        private string fileName;

        private PlayerResourceEditor(PlayerResourceItem item, bool formAdd)
        {
            Text = formAdd ? Properties.Resources.AddResource : Properties.Resources.EditResource;
            labelTitle.Text = Properties.Resources.Title;
            radioUrl.Text = Properties.Resources.Link;
            radioFile.Text = Zaldaren.Resources.Properties.Resources.File;
            buttonBrowse.Text = Zaldaren.Resources.Properties.Resources.BrowseDotDotDot;
            Controls.AddRange(new Control[] { labelTitle, textBoxTitle, radioUrl, textBoxUrl, radioFile, textBoxFile, buttonBrowse });
            ClientSize = new Size(480, 240);

            textBoxTitle.Text = item.Title;
            radioFile.Checked = item.IsFileResource;
            radioUrl.Checked = !item.IsFileResource;
            if (item.IsFileResource)
                textBoxFile.Text = item.OriginalUrl;
            else
                textBoxUrl.Text = item.Url;

            // In another language than the primary one a resource keeps its type: the language
            // holds variants of its address or of its file.
            if (!formAdd && ProjectProvider.Current.IsDisplayingTranslatedLanguage())
            {
                radioUrl.Enabled = radioFile.Enabled = false;
                toolTip.SetToolTip(radioUrl, Properties.Resources.ResourceTypeLockedTooltip);
                toolTip.SetToolTip(radioFile, Properties.Resources.ResourceTypeLockedTooltip);
            }

            textBoxTitle.TextChanged += (_, _) => UpdateControls();
            textBoxUrl.TextChanged += (_, _) => UpdateControls();
            radioUrl.CheckedChanged += (_, _) => UpdateControls();
            buttonBrowse.Click += ButtonBrowseClick;
            HasFile = item.IsFileResource;
            UpdateControls();
        }

        private readonly ToolTip toolTip = new ToolTip();

        /// <summary>Whether the resource holds a file: the item's own, or one chosen with Browse.</summary>
        private bool HasFile { get; set; }

        private void ButtonBrowseClick(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { CheckFileExists = true })
            {
                if (Windows.Forms.VisualStyles.Dialog.ShowDialog(dialog) != DialogResult.OK)
                    return;

                fileName = dialog.FileName;
                textBoxFile.Text = fileName;
                if (string.IsNullOrWhiteSpace(textBoxTitle.Text))
                    textBoxTitle.Text = System.IO.Path.GetFileNameWithoutExtension(fileName);
                radioFile.Checked = true;
                HasFile = true;
                UpdateControls();
            }
        }

        /// <summary>
        /// OK needs a title, and a web address or a file as the chosen type asks.
        /// </summary>
        private void UpdateControls()
        {
            textBoxUrl.Enabled = radioUrl.Checked;
            okButton.Enabled = !string.IsNullOrWhiteSpace(textBoxTitle.Text) &&
                (radioUrl.Checked ? !string.IsNullOrWhiteSpace(textBoxUrl.Text) : HasFile);
        }

        /// <summary>
        /// Writes the dialog's values into the item: a new file is loaded as an asset, a web address
        /// replaces a file the item held.
        /// </summary>
        private void Apply(PlayerResourceItem item)
        {
            if (radioFile.Checked)
            {
                if (fileName != null)
                    item.LoadFromFile(fileName);
            }
            else
            {
                if (item.IsFileResource)
                    item.ResetArgs();
                item.Url = textBoxUrl.Text.Trim();
            }

            item.Title = textBoxTitle.Text;
        }

        /// <summary>
        /// Shows the editor over the item; the item changes only when the dialog closes with OK.
        /// </summary>
        public static bool Show(PlayerResourceItem item, IWin32Window owner, bool formAdd)
        {
            using (var form = new PlayerResourceEditor(item, formAdd))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;

                form.Apply(item);
                return true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
