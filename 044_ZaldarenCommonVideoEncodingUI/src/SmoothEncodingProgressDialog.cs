/*
 * Shows a modeless progress window with a message label and an optional smooth progress bar for
 * long-running encoding work. Callers open it with ShowProgress, push changes through the
 * individual setters or through Update, and close it with HideProgress. In Update, flags on a
 * ProgressEventArgs select which fields apply. Each change repaints its control at once, and
 * ShowProgress pumps the message queue once, so the window can render while the caller keeps the
 * UI thread busy.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Zaldaren.Windows.Forms;
using Zaldaren.ComponentModel;
using ProgressItem = Zaldaren.ComponentModel.ProgressSpecified;

namespace Zaldaren.Common.Video.Encoding.UI
{
	/// <summary>
	/// Summary description for EncodingProgressDialog.
	/// </summary>
	public class SmoothEncodingProgressDialog : System.Windows.Forms.Form
	{
        private SmoothProgressBar progressBar;
        private System.Windows.Forms.Label labelProgress;
		private System.ComponentModel.IContainer components;

        public SmoothEncodingProgressDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        public int ProgressMax
        {
            get
            {
                return this.progressBar.Maximum;
            }
            // A value of -1 means there is no bar: it is hidden and the window shrinks to 264x50
            // to fit the label. Any other value shows the bar, 104 high and wide enough to fit it.
            // Maximum is stored either way.
            set
            {
                this.progressBar.Visible = value != -1;
				if ( value != -1 )
					this.Size = new Size(this.progressBar.Right + this.progressBar.Left + this.Width - this.ClientSize.Width, 104);
				else
					this.Size = new Size(264, 50);
                this.progressBar.Maximum = value;
            }
        }
		
		public int Position 
		{
			set 
			{
				// Values outside Minimum..Maximum are ignored rather than clamped; with Maximum
				// 100, setting 150 leaves the bar where it was.
				if( (value <= this.progressBar.Maximum) && (value >= this.progressBar.Minimum) ) 
				{
                    this.progressBar.Position = value;
					this.progressBar.Update();
				}
			}
		}
		
		public void IncProgress() 
		{
            // Adds one without the range check that Position applies.
            this.progressBar.Position += 1;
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
            // An empty info keeps the current label text, which is "Please wait ..." on a new
            // dialog.
            if (info != string.Empty)
                this.Info = info;
            this.Show();

            Application.DoEvents();
        }

        public void ShowProgress(int max, string info)
        {
            // The window title becomes "Progress".
            ShowProgress(max, "Progress", info);
        }
        public void ShowProgress(int max, string title, string info)
        {
            // Position is reset before ProgressMax changes, so the 0 is checked against the
            // previous range.
            this.Position = 0;
            this.ProgressMax = max;
            if (info != string.Empty)
                this.Info = info;
			this.Text = title;
            this.Show();

            Application.DoEvents();
        }

		public void RestartProgress()
		{
			this.BringToFront();
            this.progressBar.Position = 0;
		}

		public void UpdateProgress(int position)
		{
			this.BringToFront();
			this.Position = position;
		}

		public void HideProgress()
		{
			this.Hide();
		}

		public int PercentageDone
		{
			set
			{
				// Goes straight to Position, so it acts as a percentage only while the maximum is
				// 100.
				this.Position = value;
			}
		}

		public string StatusMessage
		{
			set
			{
				this.Info = value;
			}
		}

		public delegate void UpdateDelegate(ProgressEventArgs e);

		public void Update(ProgressEventArgs e)
		{
			// Calls from another thread are passed to the UI thread with Invoke, which blocks the
			// caller until the update has been applied.
			if (this.InvokeRequired)
			{
				UpdateDelegate d = new UpdateDelegate(Update);
				this.Invoke(d, new object[] { e });
				return;
			}
			this.BringToFront();
			// Each field is applied only when its flag is set in Specified, so one event can
			// update any combination of message, bound and position.
			if ((e.Specified & ProgressItem.Message) == ProgressItem.Message) 
			{
				this.Info = e.Message;
			}
			if ((e.Specified & ProgressItem.UpperBound) == ProgressItem.UpperBound ) 
			{
				// An UpperBound of -1 hides the bar and shrinks the window, as the ProgressMax
				// setter does.
				this.ProgressMax = e.UpperBound;
			}
			if ((e.Specified & ProgressItem.Current) == ProgressItem.Current ) 
			{
				// UpperBound is applied first, so the position is checked against the new maximum.
				this.Position = e.Current;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelProgress = new System.Windows.Forms.Label();
            this.progressBar = new Zaldaren.Windows.Forms.SmoothProgressBar();
            this.SuspendLayout();
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(12, 19);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(73, 13);
            this.labelProgress.TabIndex = 1;
            this.labelProgress.Text = "Please wait ...";
            // 
            // progressBar
            // 
            this.progressBar.ColorBackGround = System.Drawing.Color.White;
            this.progressBar.ColorBarBorder = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.progressBar.ColorBarCenter = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.progressBar.ColorText = System.Drawing.Color.Black;
            this.progressBar.GradientStyle = Zaldaren.Windows.Forms.GradientMode.Vertical;
            this.progressBar.Location = new System.Drawing.Point(12, 53);
            this.progressBar.Maximum = 100;
            this.progressBar.Minimum = 0;
            this.progressBar.Name = "progressBar";
            this.progressBar.Position = 0;
            this.progressBar.Size = new System.Drawing.Size(470, 21);
            this.progressBar.SteepDistance = ((byte)(0));
            this.progressBar.TabIndex = 0;
            this.progressBar.TextLeft = "";
            this.progressBar.TextRendingMode = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.progressBar.TextRight = "";
            // 
            // EncodingProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 93);
            this.ControlBox = false;
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "EncodingProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Encoding Progress ";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
