/*
 * Shows a fixed-size progress window that holds a SmoothProgressBar and a status label. Callers
 * open it with ShowProgress, move it with Position, UpdateProgress or IncProgress, and close it
 * with HideProgress. Update takes a ProgressEventArgs from any thread and applies only the fields
 * flagged in Specified. Each change calls the control's Update() so it repaints at once, and
 * ShowProgress also calls Application.DoEvents so the window draws even while the caller keeps the
 * UI thread busy.
 */
using Zaldaren.ComponentModel;

using System;

namespace Zaldaren.Video.Design.Dialogs
{
	#region Using Directives

	using System.Windows.Forms;
	using System.Drawing;
	using Zaldaren.Windows.Forms;

	#endregion

	public sealed class SmoothEncodingProgressDialog : Form
	{
		/// <summary>
		/// Lets Update call itself again on the UI thread through Invoke.
		/// </summary>
		public delegate void UpdateDelegate(ProgressEventArgs e);

		private System.ComponentModel.IContainer components;
		private SmoothProgressBar progressBar;
		private Label labelProgress;

		public SmoothEncodingProgressDialog()
		{
			InitializeComponent();
		}

		public int ProgressMax
		{
			get => this.progressBar.Maximum;

            set
			{
				// A maximum of -1 hides the bar and shrinks the dialog to 264x50; any other value
				// shows it 104 high and wide enough to fit the bar.
				this.progressBar.Visible = value != -1;
				this.Size = value != -1 ? new Size(this.progressBar.Right + this.progressBar.Left + this.Width - this.ClientSize.Width, 104) : new Size(264, 50);
				this.progressBar.Maximum = value;
			}
		}

		public int Position
		{
            set
			{
				// Out-of-range values are dropped silently: with Maximum 100, setting 150 leaves
				// the bar where it was.
				if (value <= this.progressBar.Maximum &&
				    value >= this.progressBar.Minimum)
				{
					this.progressBar.Position = value;

					this.progressBar.Update();
				}
			}
		}

		public void IncProgress()
		{
			// Skips Position's range check, so repeated calls can push the bar past Maximum.
			this.progressBar.Position++;
			this.progressBar.Update();
		}

		public string Info
		{
            set
			{
				this.labelProgress.Text = value;
				this.labelProgress.Update();
			}
		}

		public void ShowProgress(string info)
		{
			this.Position = 0;

			// An empty string keeps the current label text, and a null string is assigned.
			if (info != string.Empty)
			{
				this.Info = info;
			}

			this.Show();

			Application.DoEvents();
		}

		public void ShowProgress(int max, string info) => this.ShowProgress(max, "Progress", info);

        public void ShowProgress(int max, string title, string info)
		{
			this.Position = 0;
			this.ProgressMax = max;

			if (info != string.Empty)
			{
				this.Info = info;
			}

			this.Text = title;

			this.Show();
			Application.DoEvents();
		}

		public void RestartProgress()
		{
			this.BringToFront();
			// Writes to the bar directly without calling Update(), so the repaint waits for the
			// message loop.
			this.progressBar.Position = 0;
		}

		public void UpdateProgress(int position)
		{
			this.BringToFront();
			this.Position = position;
		}

		public void HideProgress() => this.Hide();

        public int PercentageDone
		{
            // Passed through as a raw position, so it reads as a percentage only while the maximum
            // is 100.
            set => this.Position = value;
        }

        public string StatusMessage
		{
            set => this.Info = value;
        }

        public void Update(ProgressEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has applied the update.
                this.Invoke(new UpdateDelegate(this.Update), e);
                return;
            }

            this.BringToFront();

            if(e.Specified.HasFlag(ProgressSpecified.Message))
                this.Info = e.Message;

            // The bound is applied before Current, so Current is checked against the new maximum.
            if (e.Specified.HasFlag(ProgressSpecified.UpperBound))
                this.ProgressMax = e.UpperBound;

            if (e.Specified.HasFlag(ProgressSpecified.Current))
                this.Position = e.Current;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelProgress = new Label();
			this.progressBar = new SmoothProgressBar();
			this.SuspendLayout();
			// labelProgress
			this.labelProgress.AutoSize = true;
			this.labelProgress.Location = new Point(12, 19);
			this.labelProgress.Name = "labelProgress";
			this.labelProgress.Size = new Size(73, 13);
			this.labelProgress.TabIndex = 1;
			this.labelProgress.Text = "Please wait ...";
			// progressBar
			this.progressBar.ColorBackGround = Color.White;
			this.progressBar.ColorBarBorder = Color.FromArgb(196, 196, 196);
			this.progressBar.ColorBarCenter = Color.FromArgb(227, 227, 227);
			this.progressBar.ColorText = Color.Black;
			this.progressBar.GradientStyle = GradientMode.Horizontal;
			this.progressBar.Location = new Point(12, 53);
			this.progressBar.Maximum = 100;
			this.progressBar.Minimum = 0;
			this.progressBar.Name = "progressBar";
			this.progressBar.Position = 0;
			this.progressBar.Size = new Size(470, 21);
			this.progressBar.SteepDistance = ((byte)(0));
			this.progressBar.TabIndex = 0;
			this.progressBar.TextLeft = "";
			this.progressBar.TextRight = "";
			// SmoothEncodingProgressDialog
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(494, 93);
			this.ControlBox = false;
			this.Controls.Add(this.labelProgress);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Name = "EncodingProgressDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Encoding Progress ";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
