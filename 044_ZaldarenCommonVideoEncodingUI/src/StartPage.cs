/*
 * Shows the start page's recent-file list as a fixed column of seven link labels and sends the
 * page's link clicks to the main form. Initialize must run before RefreshMRU or any file click,
 * because it creates the label and path arrays those use. RefreshMRU fills the slots in order from
 * the MRU manager's shown files, and each label's name carries its slot index. The click handler
 * parses that index to find the full path. OpenVideo disables the page and shows a wait cursor
 * while the main form opens a file.
 */
using System;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
using System.Drawing;

namespace Zaldaren.Common.Video.Encoding.UI
{
	public partial class StartPage : BaseUserControl
	{
		private static readonly int MRUListCount = 7;
		private static readonly Point MRUListStartLocation = new Point (394, 154);
		private static readonly int MRUListYOffset = 25;
		private static readonly string LinkLabelBaseName = @"linkLabelExFile";

		private MainForm mainForm;
		private MruManager mruManager;
		private CustomLinkLabelEx[] mruLinkLabels;
		private string[] mruFilePaths;

		public StartPage()
		{
			InitializeComponent();
		}

		public void Initialize (MainForm mainForm, MruManager mruManager)
		{
			this.mainForm = mainForm;
			this.mruManager = mruManager;

			mruLinkLabels = new CustomLinkLabelEx[MRUListCount];
			mruFilePaths = new string[MRUListCount];

			for (int i = 0; i < MRUListCount; i++)
			{
				CustomLinkLabelEx ll = new CustomLinkLabelEx ();
				ll.AutoSize = true;
				ll.BackColor = Color.Transparent;
				ll.BackgroundImageLayout = ImageLayout.None;
				ll.Command = null;
				ll.DisabledTextColor = Color.FromArgb (69, 69, 69);
				ll.DrawDisabledImage = false;
				ll.HoverTextColor = Color.FromArgb (49, 106, 197);
				ll.Image = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.Movie;
				ll.LeftMargin = 20;
				ll.LinkBehavior = LinkBehavior.HoverUnderline;
				// Labels stack downward 25 px apart, so slot 3 sits at (394, 154 + 3 * 25) = (394,
				// 229).
				ll.Location = new Point (MRUListStartLocation.X, MRUListStartLocation.Y + i * MRUListYOffset);
				// The numeric suffix is the slot index, for example "linkLabelExFile3".
				// linkLabelExFile_MouseClick parses it back to an index, so this naming must stay
				// in step with that parse.
				ll.Name = LinkLabelBaseName + i.ToString ();
				ll.MaximumSize = new Size (250, 23);
				ll.Text = "";
				ll.TextColor = Color.FromArgb (69, 69, 69);
				ll.Visible = false;
				ll.MouseClick += new MouseEventHandler(linkLabelExFile_MouseClick);

				mruLinkLabels[i] = ll;
				base.Controls.Add (ll);
			}
		}

		public void RefreshMRU ()
		{
			for (int i = 0; i < MRUListCount; i++)
			{
				CustomLinkLabelEx ll = mruLinkLabels[i];

				// Slots past the shown-file count are hidden and their paths cleared. With 4 shown
				// files, slots 4 to 6 hide; with more than seven, only the first seven appear.
				if (i >= mruManager.GetShownFiles().Count)
				{
					ll.Visible = false;
					ll.Text = "";
					mruFilePaths[i] = "";
				}
				else
				{
					ll.Visible = true;
					ll.Text = System.IO.Path.GetFileNameWithoutExtension (mruManager.GetShownFiles()[i]);
					mruFilePaths[i] = mruManager.GetShownFiles()[i];
				}
			}
		}

		public void DisableWebcamRecording ()
		{
			linkLabelExRecordWebcam.DrawDisabledImage = true;
			linkLabelExRecordWebcam.DisabledTextColor = SystemColors.GrayText;
			linkLabelExRecordWebcam.Enabled = false;
			linkLabelExRecordWebcam.Invalidate ();
		}
		public void EnableWebcamRecording ()
		{
			linkLabelExRecordWebcam.DrawDisabledImage = false;
			// Matching the disabled colour to the normal text colour means the label would look
			// unchanged if it were disabled some other way.
			linkLabelExRecordWebcam.DisabledTextColor = linkLabelExRecordWebcam.TextColor;
			linkLabelExRecordWebcam.Enabled = true;
			linkLabelExRecordWebcam.Invalidate ();
		}

		private void OpenVideo (string videoName)
		{
			base.UseWaitCursor = true;
			base.Enabled = false;
			try
			{
				// An empty name picks the parameterless OpenVideo overload, which is how the
				// import link asks the main form to choose the file itself.
				if (string.IsNullOrEmpty (videoName))
				{
					mainForm.OpenVideo ();
				}
				else
				{
					mainForm.OpenVideo (videoName);
				}
			}
			finally
			{
				// The finally block re-enables the page and clears the wait cursor even if opening
				// the video throws.
				base.Enabled = true;
				base.UseWaitCursor = false;
			}
		}

		private void linkLabelExImportVideo_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			OpenVideo ("");
		}

		private void linkLabelExRecordWebcam_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			mainForm.RecordWebCam ();
		}

		private void linkLabelExFile_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;

			CustomLinkLabelEx ll = sender as CustomLinkLabelEx;
			// Strips the base name and parses the rest, so "linkLabelExFile3" gives slot 3 in
			// mruFilePaths.
			int index = int.Parse (ll.Name.Substring (LinkLabelBaseName.Length));

			string fileName = mruFilePaths[index];
			// A listed file may have been moved or deleted since the list was built, so its path
			// is shown in an error message instead of being opened.
			if (System.IO.File.Exists (fileName))
			{
				OpenVideo (fileName);
			}
			else
			{
				MessageBoxEx.ShowError(string.Format(Zaldaren.Common.Video.Encoding.UI.Properties.Resources.ERROR_FILE_NOTFOUND, fileName), MessageBoxButtons.OK);
			}
		}
	}
}
