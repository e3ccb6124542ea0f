/*
 * Shows a modal dialog that reports a successful publish, split into a hand-painted left panel and
 * a right panel holding the view button, question label and actions panel. The static Show method
 * builds the dialog, fills in the button caption, success text, output folder and file list,
 * centres it on a given rectangle and returns whether it closed with OK. On load the controls are
 * centred within their panels, and the skin's paint handler draws the check mark, heading, success
 * text, divider and the line above the bottom bar. The view button plays the first file outside
 * batch mode or opens the output folder in batch mode, where the separate folder link is hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using Zaldaren.Collections;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Media;
using Zaldaren.ComponentModel;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Summary description for PublishSuccess.
	/// </summary>
	public class CustomPublishSuccess : BaseForm
	{
		/// <summary>
		/// Static images shared by every instance, loaded once when the type is first used.
		/// </summary>
		internal static Bitmap buttonhover = (Bitmap)Resources.GetSharedImage("ButtonHover.png");
		internal static Bitmap buttondown = (Bitmap)Resources.GetSharedImage("ButtonDown.png");

		private ZaldarenButton buttonClose;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelActions;
		private LearnMoreLabel learnMoreLabel;
		private System.Windows.Forms.Label labelQuestion;
        private ZaldarenButton buttonView;
        private LinkLabelEx linkLabelExOpenOutputFolder;

        private string successtext = string.Empty;
        /// <summary>
        /// Folder passed to Explorer by the folder link and, in batch mode, by the view button.
        /// </summary>
        internal string folder = string.Empty;

        private bool batchMode;
        /// <summary>
        /// Outside batch mode the view button plays files[0], so the array then needs at least one
        /// entry.
        /// </summary>
        internal string[] files;

        /// <summary>
        /// Widths used to centre controls in each half: the left panel ends where the divider is
        /// drawn at LeftPanelWidth - 1, and right-panel controls are centred in the 255 pixels
        /// after it.
        /// </summary>
        private int rightpanelwidth = 255;
        private int leftpanelwidth = 232;

        private IPublishTargets targets;
        private ActionCollection actions;

		/// <summary>
		/// Creates the dialog in single or batch mode.
		/// </summary>
		private CustomPublishSuccess(bool batchMode)
		{
            // Stored first so that UpdateControls and the view button handler can read it later.
            this.batchMode = batchMode;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
            // Set the form icon
            this.Icon = ZaldarenApplication.Icon;

			// A little something
			SystemSounds.Asterisk.Play();
		}
        

		/// <summary>
		/// Constructor requires an <see cref="IPublishTargets"/> and <see cref="ActionCollection"/>.
		/// </summary>
		private CustomPublishSuccess(IPublishTargets targets, ActionCollection actions, bool batchMode) : this(batchMode)
		{
			// Save these
			this.targets = targets;
			this.actions = actions;

			LoadActions();
		}

		public static bool Show(Form parent, IPublishTargets targets, ActionCollection actions, int helpIndex, string successText, string buttonText, string folder, string[] files, Rectangle displayRect, bool batchMode)
		{
			// Both constructors are private, so this method is the only way to create the dialog;
			// the using block disposes it once ShowDialog returns.
			using (CustomPublishSuccess dlg = new CustomPublishSuccess(targets, actions, batchMode))
			{
				// Set help
				dlg.HelpIndex = helpIndex;
                dlg.buttonView.Text = buttonText;
                dlg.successtext = successText;
                dlg.folder = folder;
                // For the centring below, an 800x600 rectangle at (100, 50) and a 488x327 dialog
                // give the location (256, 186), since integer division drops the half pixel; only
                // the location is set and the size is kept.
                dlg.files = files;

				// Center
				dlg.SetBounds(displayRect.Left + (displayRect.Width - dlg.Width) / 2, displayRect.Top + (displayRect.Height - dlg.Height) / 2, 0, 0, BoundsSpecified.Location);

				// Show
				return (dlg.ShowDialog(parent) == DialogResult.OK);
			}
		}

        private int RightPanelWidth
        {
            get
            {
                return this.rightpanelwidth;
            }
        }

        private int LeftPanelWidth
        {
            get
            {
                return this.leftpanelwidth;
            }
        }

		protected override void OnHandleCreated(EventArgs e)
		{
			// The paint handler is attached after the base handler has run for the new window
			// handle.
			base.OnHandleCreated(e);

			// Hook-up the skin
			this.Skin.Paint += new System.Windows.Forms.PaintEventHandler(this.Skin_Paint);
		}

		protected override void OnLoad(EventArgs e)
		{
			// Positioning runs at load, after Show has filled in the button text and the other
			// fields.
			base.OnLoad(e);

			//
			// Update the controls
			//
			UpdateControls();
		}

		/// <summary>
		/// Paint skin
		/// </summary>
		private void Skin_Paint(object sender, PaintEventArgs e)
		{
            Graphics g = e.Graphics;

            // y starts as the top of the check mark and later moves below it to the top of the
            // success text.
            int y = 80;
            int checkMarkHeight = 0;

            // Draw the check mark image
            using (Image checkmark = Resources.GetImage("CheckMark.png"))
            {
                g.DrawImage(checkmark, 47, y, checkmark.Width, checkmark.Height);
                // The image height sets both the height of the heading box and the gap before the
                // success text.
                checkMarkHeight = checkmark.Height;
            }

            // Congratulations text
            string caption = "Congratulations!";

            // Draw title
            Rectangle rectTitle = new Rectangle(75, y, this.LeftPanelWidth - 75, checkMarkHeight);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

            using (StringFormat format = new StringFormat())
            {
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near; 
                
                // The heading is bold and vertically centred in a box beside the check mark, from
                // x 75 to the panel edge.
                using ( Font f = new Font("Tahoma", 8, FontStyle.Bold, GraphicsUnit.Point)) {

                 
                    g.DrawString(caption, f, Brushes.Black, rectTitle, format);

                    // Bump it for the rest of our captions
                    y += checkMarkHeight + 10;

                    //Draw Success Text
                    caption = successtext;
                    // The text box spans the left panel with 16-pixel margins and ends at the
                    // folder link; e.g. with a 20-high check mark y is 110, so the box is 200 wide
                    // and 141 - 110 = 31 high.
                    Rectangle rectargetlink = new Rectangle(16, y, this.LeftPanelWidth - 32, linkLabelExOpenOutputFolder.Location.Y - y);
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Center;
 
                    using (Font f1 = new Font("Tahoma", 8, FontStyle.Regular, GraphicsUnit.Point))
                   {
                       // MeasureString wraps at the box width, so overlong text shows up mainly as
                       // a measured height above the box height.
                       SizeF dems = g.MeasureString(caption, f1, rectargetlink.Width, format);

                       // Fall back to a generic message when the text does not fit
                       if (dems.Width > rectargetlink.Width || dems.Height > rectargetlink.Height)
                       {
                           g.DrawString("Your video was published successfully.", f1, Brushes.Black, rectargetlink, format);
                       }
                       else
                       {
                           g.DrawString(caption, f1, Brushes.Black, rectargetlink, format);
                       }
                   }
                }
            } // <-- end or dispose string format
            
			// Draw divider
			using (Image i0 = (Bitmap)Resources.GetImage("VerticalDivider.png"))
			{
				// Drawn at x 231, the last column of the left panel.
				g.DrawImage(i0, this.LeftPanelWidth - 1, 0, i0.Width, i0.Height);
			}

			int actionPanelHeight = 37;
			// The bottom 37 pixels form the action bar; a grey line with a white line under it
			// marks its top edge.
			Rectangle rectH = new Rectangle(0, this.ClientSize.Height - actionPanelHeight, this.ClientSize.Width, actionPanelHeight);
			using (Pen pen = new Pen(Color.FromArgb(145, 153, 161)))
				g.DrawLine(pen, rectH.Left, rectH.Top, rectH.Right, rectH.Top);
			g.DrawLine(System.Drawing.Pens.White, rectH.Left, rectH.Top + 1, rectH.Right, rectH.Top + 1);
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPublishSuccess));
            this.buttonClose = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.learnMoreLabel = new Zaldaren.Windows.Forms.LearnMoreLabel();
            this.labelQuestion = new System.Windows.Forms.Label();
            this.panelActions = new System.Windows.Forms.Panel();
            this.buttonView = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.linkLabelExOpenOutputFolder = new Zaldaren.Windows.Forms.LinkLabelEx();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.BackColor = System.Drawing.Color.White;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonClose.Location = new System.Drawing.Point(411, 267);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(63, 24);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "&Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.learnMoreLabel.AutoSize = true;
            this.learnMoreLabel.BackColor = System.Drawing.Color.Transparent;
            this.learnMoreLabel.Command = null;
            this.learnMoreLabel.Image = ((System.Drawing.Image)(resources.GetObject("learnMoreLabel.Image")));
            this.learnMoreLabel.LeftMargin = 23;
            this.learnMoreLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.learnMoreLabel.Location = new System.Drawing.Point(13, 267);
            this.learnMoreLabel.Name = "learnMoreLabel";
            this.learnMoreLabel.Size = new System.Drawing.Size(176, 24);
            this.learnMoreLabel.TabIndex = 2;
            this.learnMoreLabel.TabStop = true;
            this.learnMoreLabel.Text = "Learn more about publishing";
            // 
            // labelQuestion
            // 
            this.labelQuestion.AutoSize = true;
            this.labelQuestion.BackColor = System.Drawing.Color.Transparent;
            this.labelQuestion.Location = new System.Drawing.Point(268, 75);
            this.labelQuestion.Name = "labelQuestion";
            this.labelQuestion.Size = new System.Drawing.Size(165, 17);
            this.labelQuestion.TabIndex = 0;
            this.labelQuestion.Text = "What would you like to do now?";
            this.labelQuestion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelActions
            // 
            this.panelActions.BackColor = System.Drawing.Color.Transparent;
            this.panelActions.Location = new System.Drawing.Point(221, 170);
            this.panelActions.Name = "panelActions";
            this.panelActions.Size = new System.Drawing.Size(251, 51);
            this.panelActions.TabIndex = 2;
            this.panelActions.TabStop = true;
            // 
            // buttonView
            // 
            this.buttonView.BackColor = System.Drawing.Color.Transparent;
            this.buttonView.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonView.Image = ((System.Drawing.Image)(resources.GetObject("buttonView.Image")));
            this.buttonView.ImageSpacer = 6;
            this.buttonView.Location = new System.Drawing.Point(268, 96);
            this.buttonView.Name = "buttonView";
            this.buttonView.Size = new System.Drawing.Size(174, 39);
            this.buttonView.TabIndex = 0;
            this.buttonView.Text = "View Presentation";
            this.buttonView.UseVisualStyleBackColor = false;
            this.buttonView.Click += new System.EventHandler(this.buttonView_Click);
            // 
            // linkLabelExOpenOutputFolder
            // 
            this.linkLabelExOpenOutputFolder.AutoSize = true;
            this.linkLabelExOpenOutputFolder.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelExOpenOutputFolder.Command = null;
            this.linkLabelExOpenOutputFolder.Image = null;
            this.linkLabelExOpenOutputFolder.LeftMargin = 23;
            this.linkLabelExOpenOutputFolder.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkLabelExOpenOutputFolder.Location = new System.Drawing.Point(41, 141);
            this.linkLabelExOpenOutputFolder.Name = "linkLabelExOpenOutputFolder";
            this.linkLabelExOpenOutputFolder.Size = new System.Drawing.Size(128, 24);
            this.linkLabelExOpenOutputFolder.TabIndex = 1;
            this.linkLabelExOpenOutputFolder.TabStop = true;
            this.linkLabelExOpenOutputFolder.Text = "Open output folder";
            this.linkLabelExOpenOutputFolder.Click += new System.EventHandler(this.linkLabelExOpenOutputFolder_Click);
            this.linkLabelExOpenOutputFolder.Visible = true;
            // 
            // PublishSuccess
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(482, 295);
            this.Controls.Add(this.linkLabelExOpenOutputFolder);
            this.Controls.Add(this.buttonView);
            this.Controls.Add(this.panelActions);
            this.Controls.Add(this.labelQuestion);
            this.Controls.Add(this.learnMoreLabel);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(488, 327);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(488, 327);
            this.Name = "PublishSuccess";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Publish Successful";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
           
		/// <summary>
		/// Positions the controls within the panels.
		/// </summary>
		private void UpdateControls()
		{
            // Example: a 174-wide view button gets Left 232 + (255 - 174) / 2 = 232 + 40 = 272.
            this.buttonView.Left = this.LeftPanelWidth + ((this.RightPanelWidth - this.buttonView.Width) / 2);
			// The question label sits 2 pixels left of exact centring.
			this.labelQuestion.Left = this.LeftPanelWidth + ((this.RightPanelWidth - this.labelQuestion.Width) / 2) - 2;
			this.panelActions.Left = this.LeftPanelWidth + ((this.RightPanelWidth - this.panelActions.Width) / 2);
            // The link is centred on the left panel and moved 4 pixels left; a 128-wide link gets
            // X 116 - 64 - 4 = 48.
            this.linkLabelExOpenOutputFolder.Location = new System.Drawing.Point(this.LeftPanelWidth / 2 - (int)Math.Round(((double)this.linkLabelExOpenOutputFolder.Width / (double)2)) - 4, this.linkLabelExOpenOutputFolder.Location.Y);

            // In batch mode the view button opens the folder instead, so the link is hidden.
            if (this.batchMode == true)
            {
                this.linkLabelExOpenOutputFolder.Visible = false;
            }
            else
            {
                this.linkLabelExOpenOutputFolder.Visible = true;
            }

		}
        
		/// <summary>
		/// Loads the actions into the realm
		/// </summary>
		private void LoadActions()
		{
		}

		/// <summary>
		/// Opens the video file in the bundled player.
		/// </summary>
		private void OpenVideoInFlvPlayer(string videoFile)
		{
			// Disposing the Process object after Start releases its handle but leaves the player
			// running.
			using (System.Diagnostics.Process process = new System.Diagnostics.Process())
			{
				try 
				{
					// The player is taken from a FLVPlayer subfolder of the application's startup
					// folder.
					process.StartInfo.FileName = Path.Combine( Application.StartupPath, "FLVPlayer\\FlvPlayer.exe" );
					// Quoting keeps a path that contains spaces as a single argument.
					process.StartInfo.Arguments = "\"" + videoFile + "\"";
					// With UseShellExecute off, FileName must name an executable; any start
					// failure is swallowed, so the dialog stays open.
					process.StartInfo.UseShellExecute = false;
					process.Start();
				}
				catch 
				{
					// :(
				}
			}
		}

        private void OpenOutputFolder()
        {
            using (System.Diagnostics.Process process = new System.Diagnostics.Process())
            {
                try
                {
                    // Explorer is started directly, with the folder as its working directory and
                    // as its quoted argument; failures are ignored as above.
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = "explorer.exe";
                    process.StartInfo.WorkingDirectory = folder;
                    process.StartInfo.Arguments = "\"" + folder + "\"";
                    process.Start();
                }
                catch
                {
                    // :(
                }
            }


        }



        /// <summary>
        /// Plays the video, or opens the output folder in batch mode.
        /// </summary>
        private void buttonView_Click(object sender, EventArgs e)
        {
            // Outside batch mode only the first file is played.
            if (this.batchMode == false) {
                OpenVideoInFlvPlayer(this.files[0]);
            }
            else
            {
                OpenOutputFolder();
            }
        }

        private void linkLabelExOpenOutputFolder_Click(object sender, EventArgs e)
        {
            // Same action as the view button in batch mode; this link is visible only outside
            // batch mode.
            OpenOutputFolder();
        }
	}
}
