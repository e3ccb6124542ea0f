/*
 * A panel that edits a URL or file path in place, with a text box and a "..." browse button.
 * Showing it captures the current text and focuses the text box; Enter hides it, keeping the edit,
 * and Escape restores the captured text before hiding. The browse button fills the text box only
 * when a file is chosen, then hides the panel either way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Triggers;
using Zaldaren.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Triggers.Internal.View
{
	internal sealed class TriggersListUrlControl : PanelEx
	{
		private string initialText;

		/// <summary>
		/// Lays out the children: the button is a square the height of the panel at the right, and
		/// the text box fills the rest with 1-pixel gaps; at 200x24 the button is 24x24 at x=175
		/// and the text box is 174 wide at x=1.
		/// </summary>
		public Size Size
		{
			get => base.Size;
			set
			{
				base.Size = value;
				selectFileButton.Size = new Size(Size.Height, Size.Height);
				selectFileButton.Location = new Point(Size.Width - selectFileButton.Width - 1, 0);
				textBox.Size = new Size(Size.Width - selectFileButton.Size.Width - 2, Size.Height);
				textBox.Location = new Point(1, 0);
			}
		}

		private readonly MetroButton selectFileButton = new MetroButton();
		private readonly MetroTextBox textBox = new MetroTextBox();

		public string Url
		{
			get => textBox.Text;
			set => textBox.Text = value;
		}

		public TriggersListUrlControl()
		{
			Visible = false;
			KeyDown += new KeyEventHandler(ControlKeyDown);

			textBox.Parent = this;
			textBox.KeyDown += new KeyEventHandler(ControlKeyDown);

			selectFileButton.Parent = this;
			selectFileButton.Text = "...";
			selectFileButton.KeyDown += new KeyEventHandler(ControlKeyDown);
			selectFileButton.Click += new EventHandler(SelectFileButtonClick);

			BackColor = Color.Transparent;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				// Snapshot used by Escape to restore the text.
				initialText = Url;
				textBox.Focus();
			}
		}

		/// <summary>
		/// Sets fileName and returns true only when the dialog returns OK; otherwise fileName is
		/// left unchanged.
		/// </summary>
		internal static bool Browse(ref string fileName)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Multiselect = false;
				openFileDialog.CheckFileExists = true;
				openFileDialog.CheckPathExists = true;
				openFileDialog.Filter = Zaldaren.Resources.Properties.Resources.AllFilesFilter;
				ViewMode viewMode = ViewMode.List | ViewMode.Tiles | ViewMode.Details | ViewMode.ShowPreview;
				if (Dialog.ShowDialog(openFileDialog, ref viewMode) == DialogResult.OK)
				{
					fileName = openFileDialog.FileName;
					return true;
				}
				return false;
			}
		}

		private void SelectFileButtonClick(object sender, EventArgs e)
		{
			string path = string.Empty;
			if (Browse(ref path))
			{
				textBox.Text = path;
				textBox.Focus();
			}
			Hide();
		}

		/// <summary>
		/// Shared by the panel, the text box and the button, so either key works wherever focus is.
		/// </summary>
		private void ControlKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
				Visible = false;
			else if (e.KeyCode == Keys.Escape)
			{
				Url = initialText;
				Visible = false;
			}
		}
	}
}
