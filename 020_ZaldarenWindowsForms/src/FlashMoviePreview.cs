/*
 * A user control that previews a movie in an embedded Flash player and adds play, stop, time and
 * file-name controls. LoadMovie stores the path, size and duration, copies flv/mp4 files into a
 * temporary folder, loads the viewer SWF from FlvViewerPath, and passes settings to it through
 * SetVariable using the *_str names. The playing, paused and position fields hold playback state.
 * Play, Pause and Rewind update the player variable and the buttons together, and the player's
 * "change" FSCommand reports position back and triggers Rewind at the end. PositionControls and
 * CenterMovie fit the player above the controls panel and the link label.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    public class FlashMoviePreview : BaseUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private AxShockwaveFlashObjects.AxShockwaveFlashEx axShockwaveFlash;
        /// <summary>
        /// These constants are variable names set on the player with SetVariable. All values are
        /// passed as strings, such as "true" or "false".
        /// </summary>
        private const string VAR_MUTE = "mute_str";
        private bool mute = false;
        private const string VAR_VOLUME = "volume_str";
        /// <summary>
        /// Stored as given and sent to the player as a decimal string; no range is enforced here.
        /// </summary>
        private int volume = 0;
        private const string VAR_MEDIA_FILE = "mediaFile_str";
        private const string VAR_PAUSE = "pause_str";
        private const string VAR_REWIND = "rewind_str";
        private const string VAR_SIZE = "swfSize_str";
        /// <summary>
        /// The duration in whole seconds, because LoadMovie divides the millisecond value by 1000.
        /// </summary>
        private int duration = 0;
        private PanelEx panelControls;
        private ButtonEx buttonPlay;
        private LabelEx labelTime;
        private ButtonEx buttonStop;
        /// <summary>
        /// playing is false when stopped at the start. After LoadMovie, paused is true while
        /// playing stays false, so the play icon shows and stop is disabled.
        /// </summary>
        private bool playing = false;
        private CenteredLinkLabelEx labelMovieFileName;
        private bool paused = false;
        /// <summary>
        /// The playback position in seconds, as last reported by the player's "change" command.
        /// </summary>
        private int position = 0;
        public event System.EventHandler LinkClicked;
        private string moviepath = String.Empty;
        private string flvviewerpath = String.Empty;

        public FlashMoviePreview()
        {
            InitializeComponent();
            this.axShockwaveFlash.FSCommand += new AxShockwaveFlashObjects._IShockwaveFlashEvents_FSCommandEventHandler(axShockwaveFlash_FSCommand);
            this.buttonPlay.Click += new EventHandler(buttonPlay_Click);
            this.buttonStop.Click += new EventHandler(buttonStop_Click);
            this.labelMovieFileName.Click += new EventHandler(labelMovieFileName_Click);
            this.buttonStop.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Audio_Stop_16X16);
            // Sets the play button's initial image and disables stop, because playing starts as
            // false.
            this.UpdateButtons();

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (this.axShockwaveFlash != null)
                {
                    this.axShockwaveFlash.Stop();
                    // Setting Movie to "#" is the same value LoadMovie uses to unload the player
                    // for unsupported file types.
                    this.axShockwaveFlash.Movie = "#";
                }
                if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region " Component Designer generated code " 

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FlashMoviePreview));
            this.axShockwaveFlash = new AxShockwaveFlashObjects.AxShockwaveFlashEx();
            this.panelControls = new Zaldaren.Windows.Forms.PanelEx();
            this.buttonStop = new Zaldaren.Windows.Forms.ButtonEx();
            this.buttonPlay = new Zaldaren.Windows.Forms.ButtonEx();
            this.labelTime = new Zaldaren.Windows.Forms.LabelEx();
            this.labelMovieFileName = new Zaldaren.Windows.Forms.CenteredLinkLabelEx();
            ((System.ComponentModel.ISupportInitialize)(this.axShockwaveFlash)).BeginInit();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            this.axShockwaveFlash.Enabled = true;
            this.axShockwaveFlash.Location = new System.Drawing.Point(48, 0);
            this.axShockwaveFlash.Name = "axShockwaveFlash";
            this.axShockwaveFlash.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axShockwaveFlash.OcxState")));
            this.axShockwaveFlash.Size = new System.Drawing.Size(96, 56);
            this.axShockwaveFlash.TabIndex = 0;
            this.axShockwaveFlash.TabStop = false;
            this.panelControls.Controls.Add(this.buttonStop);
            this.panelControls.Controls.Add(this.buttonPlay);
            this.panelControls.Controls.Add(this.labelTime);
            this.panelControls.Location = new System.Drawing.Point(0, 72);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(192, 24);
            this.panelControls.TabIndex = 1;
            this.buttonStop.AllowAllDown = false;
            this.buttonStop.AllowDown = false;
            this.buttonStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStop.BackColor = System.Drawing.Color.Transparent;
            this.buttonStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonStop.Down = false;
            this.buttonStop.DownColor = System.Drawing.Color.White;
            this.buttonStop.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
            this.buttonStop.Image = null;
            this.buttonStop.Location = new System.Drawing.Point(171, 2);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.ShowFocusRect = true;
            this.buttonStop.Size = new System.Drawing.Size(20, 20);
            this.buttonStop.TabIndex = 1;
            this.buttonStop.TabStop = true;
            this.buttonStop.Text = "button2";
            this.buttonStop.Tooltip = "";
            this.buttonPlay.AllowAllDown = false;
            this.buttonPlay.AllowDown = false;
            this.buttonPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPlay.BackColor = System.Drawing.Color.Transparent;
            this.buttonPlay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonPlay.Down = false;
            this.buttonPlay.DownColor = System.Drawing.Color.White;
            this.buttonPlay.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
            this.buttonPlay.Image = null;
            this.buttonPlay.Location = new System.Drawing.Point(148, 2);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.ShowFocusRect = true;
            this.buttonPlay.Size = new System.Drawing.Size(20, 20);
            this.buttonPlay.TabIndex = 0;
            this.buttonPlay.TabStop = true;
            this.buttonPlay.Text = "button1";
            this.buttonPlay.Tooltip = "";
            this.labelTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelTime.Location = new System.Drawing.Point(0, 4);
            this.labelTime.Name = "labelTime";
            this.labelTime.ShadowColor = System.Drawing.Color.White;
            this.labelTime.Size = new System.Drawing.Size(100, 16);
            this.labelTime.TabIndex = 2;
            this.labelTime.Text = "label1";
            this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelMovieFileName.Location = new System.Drawing.Point(0, 96);
            this.labelMovieFileName.Name = "labelMovieFileName";
            this.labelMovieFileName.Size = new System.Drawing.Size(192, 16);
            this.labelMovieFileName.TabIndex = 4;
            this.labelMovieFileName.Text = "label1";
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.axShockwaveFlash);
            this.Controls.Add(this.labelMovieFileName);
            this.Name = "FlashMoviePreview";
            this.Size = new System.Drawing.Size(200, 120);
            ((System.ComponentModel.ISupportInitialize)(this.axShockwaveFlash)).EndInit();
            this.panelControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        [System.ComponentModel.Browsable(false)]
        public string MoviePath { get { return this.moviepath; } }

        [System.ComponentModel.Browsable(false)]
        public string FlvViewerPath
        {
            get { return this.flvviewerpath; }
            set { this.flvviewerpath = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool Mute
        {
            get { return this.mute; }
            // The value is pushed to the player only when a supported movie path is loaded.
            // Otherwise it is just stored, and the next LoadMovie sends it.
            set
            {
                this.mute = value;
                if (this.FlashMoviePreviewType != FlashMoviePreviewType.none)
                {
                    this.axShockwaveFlash.SetVariable(VAR_MUTE, this.mute.ToString().ToLower());
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Volume
        {
            get { return this.volume; }
            set
            {
                this.volume = value;
                if (this.FlashMoviePreviewType != FlashMoviePreviewType.none)
                {
                    this.axShockwaveFlash.SetVariable(VAR_VOLUME, this.volume.ToString());
                }
            }
        }

        public void Play()
        {
            this.playing = true;
            this.paused = false;
            this.axShockwaveFlash.SetVariable(VAR_PAUSE, "false");
            this.UpdateButtons();
        }

        public void Pause()
        {
            this.paused = true;
            this.axShockwaveFlash.SetVariable(VAR_PAUSE, "true");
            this.UpdateButtons();
        }

        /// <summary>
        /// Pause runs first so the player receives pause=true. Both flags are then cleared so the
        /// buttons show the stopped state and the time label shows 00:00.
        /// </summary>
        public void Rewind()
        {
            this.Pause();
            this.playing = false;
            this.paused = false;
            this.axShockwaveFlash.SetVariable(VAR_REWIND, "true");
            this.position = 0;
            this.UpdateButtons();
            this.UpdateTimeLabel();
        }

        [System.ComponentModel.Browsable(false)]
        public FlashMoviePreviewType FlashMoviePreviewType
        {
            get
            {
                // The type comes from the lower-cased extension of moviepath. An empty or
                // unrecognised path gives none.
                if (this.moviepath.ToLower().EndsWith(".flv")) return FlashMoviePreviewType.flv;
                if (this.moviepath.ToLower().EndsWith(".swf")) return FlashMoviePreviewType.swf;
                if (this.moviepath.ToLower().EndsWith(".mp4")) return FlashMoviePreviewType.mp4;
                return FlashMoviePreviewType.none;
            }
        }

        private Size moviesize = Size.Empty;

        public void LoadMovie(string moviePath, string displayFileName, Size movieSize, int movieDuration)
        {
            this.moviepath = moviePath;
            this.moviesize = movieSize;
            // Integer division drops the milliseconds, so 90500 becomes 90 seconds.
            this.duration = movieDuration / 1000;
            this.labelMovieFileName.Text = Path.GetFileName(displayFileName);
            LoadMovie();
        }

        private static string PreviewFolder
        {
            get
            {
                // CreateDirectory does nothing if the folder already exists, so each read ensures
                // the folder is present.
                string result = Path.Combine(Zaldaren.IO.PathHelper.GetTempPath(), "FLV_PREVIEW");
                Directory.CreateDirectory(result);
                return result;
            }
        }

        private static void ClearPreviewFolder()
        {
            Zaldaren.IO.DirectoryUtils.TryEmptyDirectory(PreviewFolder);
        }

        private void LoadMovie()
        {
            // Both files are checked before the player is touched. A missing file throws
            // InvalidOperationException and leaves the current state unchanged.
            if (!File.Exists(flvviewerpath)) throw new InvalidOperationException("flvviewerpath '" + flvviewerpath + "' does not exist.");
            if (!File.Exists(moviepath)) throw new InvalidOperationException("moviepath '" + moviepath + "' does not exist.");
            
            if (this.FlashMoviePreviewType == FlashMoviePreviewType.swf
                || this.FlashMoviePreviewType == FlashMoviePreviewType.flv
                || this.FlashMoviePreviewType == FlashMoviePreviewType.mp4
               )
            {
                string moviePath = this.moviepath;
                if (this.FlashMoviePreviewType == FlashMoviePreviewType.flv || this.FlashMoviePreviewType == FlashMoviePreviewType.mp4)
                {
                    // Emptying the folder removes earlier copies. Each flv/mp4 load then gets a
                    // fresh GUID-named copy, while swf files are played from their original path.
                    ClearPreviewFolder();
                    string extension = this.FlashMoviePreviewType == FlashMoviePreviewType.flv ? ".flv" : ".mp4";
                    string tempFile = Path.Combine(PreviewFolder, Guid.NewGuid() + extension);
                    File.Copy(this.moviepath, tempFile);
                    moviePath = tempFile;
                }
                // The player loads the viewer SWF itself, and the actual media path is passed to
                // it as a variable.
                this.axShockwaveFlash.Movie = this.flvviewerpath;
                this.axShockwaveFlash.SetVariable(VAR_MUTE, this.mute.ToString().ToLower());
                this.axShockwaveFlash.SetVariable(VAR_VOLUME, this.volume.ToString());
                this.axShockwaveFlash.SetVariable(VAR_MEDIA_FILE, moviePath);
            }
            else
            {
                this.axShockwaveFlash.Movie = "#";
            }
            // Every load ends paused, with controls placed and the time label refreshed, whatever
            // the file type.
            this.Pause();
            this.PositionControls();
            this.UpdateTimeLabel();
        }

        /// <summary>
        /// Stacks the player, the controls panel and the file-name label vertically. The panel is
        /// at least 140 pixels wide and is centred horizontally.
        /// </summary>
        private void PositionControls()
        {
            this.SuspendLayout();
            this.CenterMovie();
            this.panelControls.Top = this.axShockwaveFlash.Bottom;
            this.labelMovieFileName.Top = this.panelControls.Bottom;
            this.labelMovieFileName.Width = this.Width;
            int minWidth = 140;
            if (this.axShockwaveFlash.Width > minWidth)
            {
                this.panelControls.Width = this.axShockwaveFlash.Width;
            }
            else
            {
                this.panelControls.Width = minWidth;
            }
            this.panelControls.Left = (this.DisplayRectangle.Width - this.panelControls.Width) / 2;
            this.ResumeLayout();
        }

        private void CenterMovie()
        {
            Rectangle dr = this.DisplayRectangle;
            dr.Height = dr.Height - (this.panelControls.Height + this.labelMovieFileName.Height);

            Rectangle displayrect = dr;
            // mwidth holds the movie height and mheight holds its width, so mratio is width
            // divided by height, in the same form as dratio.
            float mwidth = this.moviesize.Height;
            float mheight = this.moviesize.Width;
            float mratio = mheight / mwidth;
            float dratio = (float)dr.Width / (float)dr.Height;
            // A movie smaller than the area in both dimensions keeps its own size, with no scaling
            // up.
            if (this.moviesize.Height < dr.Height && this.moviesize.Width < dr.Width)
            {
                displayrect.Size = this.moviesize;
            }
            else if (mratio < dratio)
            {
                float resizeratio = mwidth / dr.Height;
                displayrect.Width = (int)(mheight / resizeratio);
            }
            else
            {
                // Otherwise the width fills the area. For example, 800x300 in 400x200 gives a
                // ratio of 2.67 against 2, so resizeratio is 2 and the height is 150.
                float resizeratio = mheight / dr.Width;
                displayrect.Height = (int)(mwidth / resizeratio);
            }
            if (this.FlashMoviePreviewType == FlashMoviePreviewType.swf)
            {
                // Only SWF movies receive the "width,height,displayWidth,displayHeight" string.
                this.axShockwaveFlash.SetVariable(VAR_SIZE, this.moviesize.Width + "," + this.moviesize.Height + "," + displayrect.Width + "," + displayrect.Height);
            }
            this.axShockwaveFlash.Size = displayrect.Size;
            // The player is centred vertically with the panel and label heights included, so the
            // whole stack is centred together.
            int top = (this.Height - (this.axShockwaveFlash.Height + this.panelControls.Height + this.labelMovieFileName.Height)) / 2;
            int left = (this.Width - this.axShockwaveFlash.Width) / 2;
            this.axShockwaveFlash.Location = new Point(left, top);
        }

        /// <summary>
        /// Stop is enabled only while playing. The play button shows the pause icon only when
        /// playing and not paused.
        /// </summary>
        private void UpdateButtons()
        {
            if (this.playing)
            {
                this.buttonStop.Enabled = true;
                if (this.paused)
                {
                    this.buttonPlay.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Audio_Play_16X16);
                }
                else
                {
                    this.buttonPlay.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Audio_Pause_16X16);
                }
            }
            else
            {
                this.buttonStop.Enabled = false;
                this.buttonPlay.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Audio_Play_16X16);
            }
        }

        private void UpdateTimeLabel()
        {
            // The time is shown only for flv/mp4. Other types clear the label.
            if (this.FlashMoviePreviewType != FlashMoviePreviewType.flv
                && this.FlashMoviePreviewType != FlashMoviePreviewType.mp4)
            {
                this.labelTime.Text = String.Empty;
                return;
            }
            // TimeSpan.Minutes drops whole hours, so 3725 seconds shows as 02:05. For example,
            // position 65 and duration 90 give "01:05 / 01:30".
            TimeSpan posts = new TimeSpan(0, 0, 0, this.position);
            TimeSpan ts = new TimeSpan(0, 0, 0, this.duration);
            string curmins = posts.Minutes.ToString();
            if (curmins.Length < 2) curmins = "0" + curmins;
            string cursecs = posts.Seconds.ToString();
            if (cursecs.Length < 2) cursecs = "0" + cursecs;
            string durmins = ts.Minutes.ToString();
            if (durmins.Length < 2) durmins = "0" + durmins;
            string dursecs = ts.Seconds.ToString();
            if (dursecs.Length < 2) dursecs = "0" + dursecs;
            this.labelTime.Text = (curmins + ":" + cursecs + " / " + durmins + ":" + dursecs);
        }

        #region Events

        private void axShockwaveFlash_FSCommand(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_FSCommandEvent e)
        {
            if (e.command == "change")
            {
                // args is expected to be "current,max" in whole numbers. int.Parse throws on any
                // other text.
                string[] args = e.args.Split(',');
                this.position = int.Parse(args[0]);
                int current = int.Parse(args[0]);
                int max = int.Parse(args[1]);
                if (current >= max)
                {
                    // Reaching or passing max stops playback and resets position to 0 before the
                    // label is refreshed.
                    this.Rewind();
                }
                this.UpdateTimeLabel();
            }
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            // Toggles between Play and Pause while playing. From the stopped state a click always
            // starts playback.
            if (this.playing)
            {
                if (this.paused)
                {
                    this.Play();
                }
                else
                {
                    this.Pause();
                }
            }
            else
            {
                this.Play();
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            this.Rewind();
        }

        private void labelMovieFileName_Click(object sender, EventArgs e)
        {
            // Raises LinkClicked with this control as the sender, and only when a handler is
            // attached.
            if (this.LinkClicked != null) this.LinkClicked(this, EventArgs.Empty);
        }
        #endregion

    }
}
