/*
 * Hosts a WPF screen-recording player inside a WinForms control and pairs it with a play bar. The
 * constructor opens a playback stream, attaches a JSON-RPC connection to it and binds the player
 * to that connection. Play bar events drive the player through play and pause, reset and
 * scrubbing, and frame changes in the player notify the play bar. Play bar times are in
 * milliseconds counted from PlaybackFirstFrame and are converted with the player's FramesPerSec.
 * Initialize supplies the project size and editor that the context menu's save actions use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Zaldaren.Capture.Model;
using Zaldaren.Capture.Properties;
using Zaldaren.Capture.Recording;
using Zaldaren.Windows.Forms.Metro;
using StreamJsonRpc;

namespace Zaldaren.Capture.Controls.FlashbackPreviewControl
{
    using Resources = Zaldaren.Capture.Properties.Resources;

    public sealed class PreviewHost : FlashbackPlayerHost
    {
        private readonly Stream fbrPlayerStream;
        private IContainer components;
        private PreviewPlayBar playbar;
        private ElementHost fbrPlayerHost;
        private ScreenRecordingPlayerWpf fbrPlayer;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuItemSaveToMp4;
        private ToolStripMenuItem menuItemSaveToPngProjectSize;
        private ToolStripMenuItem menuItemSaveToPngOriginalSize;
        /// <summary>
        /// A value of -1 means no explicit end, and PlaybackLastFrame then falls back to the
        /// player's last frame.
        /// </summary>
        private int playbackLastFrame = -1;

        public PreviewHost()
        {
            // UserPaint with double buffering lets OnPaint clear the control to black without
            // flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            // This runs after InitializeComponent because fbrPlayer must exist before it is bound.
            // The stream belongs to this control and is disposed in Dispose.
            fbrPlayerStream = CaptureStream.Create(ConnectionType.Playback);
            var jsonRpc = JsonRpc.Attach<IScreenRecordingPlayback>(fbrPlayerStream);

            fbrPlayer.Bind(jsonRpc);

            DockPadding.All = 1;
            playbar.BringToFront();

            fbrPlayer.OnRightClick += fbrPlayer_OnRightClick;
            fbrPlayer.OnCurrentFrameChanged += fbrPlayer_OnCurrentFrameChanged;

            playbar.PlayPauseChanged += playbar_PlayPauseChanged;
            playbar.PlayTimeReset += playbar_PlayTimeReset;
            playbar.Scrubbing += playbar_Scrubbing;
            playbar.PlayTimeUpdating += playbar_PlayTimeUpdating;
        }

        private void fbrPlayer_OnCurrentFrameChanged(object sender, int e)
        {
            // Get the player current frame with the playback time. Make sure the same happens when manually scrubbing.
            playbar.NotifyPlayTimeUpdating();
        }

        private Size ProjectSize { get; set; }
        public IRecordingEditor RecordingEditor { get; set; }

        public void Initialize(Size projectSize, IRecordingEditor recordingEditor)
        {
            ProjectSize = projectSize;
            RecordingEditor = recordingEditor;
        }

        /// <summary>
        /// When no project size is set, the project-size item is removed and the original-size item
        /// is relabelled. The Contains check makes this happen only once, and nothing adds the item
        /// back if a project size is set later.
        /// </summary>
        private void fbrPlayer_OnRightClick(object sender, EventArgs e)
        {
            if (ProjectSize.IsEmpty && contextMenu.Items.Contains(menuItemSaveToPngProjectSize))
            {
                contextMenu.Items.Remove(menuItemSaveToPngProjectSize);
                menuItemSaveToPngOriginalSize.Text = Resources.SaveFrame;
            }

            contextMenu.Show(Cursor.Position);
        }

        private void menuItemSaveToMp4_Click(object sender, EventArgs e)
        {
            if (RecordingEditor != null)
            {
                SaveMovieToFile(FindForm(), RecordingEditor, fbrPlayer);
            }
        }

        private void menuItemSaveToPngOriginalSize_Click(object sender, EventArgs e)
        {
            // Unlike the MP4 action, this does not check RecordingEditor for null.
            SaveScreenshotToFile(FindForm(), RecordingEditor, fbrPlayer, Size.Empty);
        }

        private void menuItemSaveToPngProjectSize_Click(object sender, EventArgs e)
        {
            SaveScreenshotToFile(FindForm(), RecordingEditor, fbrPlayer, ProjectSize);
        }

        #region Clean up

        /// <summary>
        /// Event handlers are detached before each child is disposed. The playback stream is
        /// disposed only inside the player check, after the player itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            if (disposing)
            {
                if (playbar != null)
                {
                    playbar.PlayPauseChanged -= playbar_PlayPauseChanged;
                    playbar.PlayTimeReset -= playbar_PlayTimeReset;
                    playbar.Scrubbing -= playbar_Scrubbing;
                    playbar.PlayTimeUpdating -= playbar_PlayTimeUpdating;
                    playbar.Dispose();
                    playbar = null;
                }

                if (fbrPlayer != null)
                {
                    fbrPlayer.OnRightClick -= fbrPlayer_OnRightClick;
                    fbrPlayer.OnCurrentFrameChanged -= fbrPlayer_OnCurrentFrameChanged;
                    fbrPlayer.Dispose();
                    fbrPlayer = null;
                    fbrPlayerStream?.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// The reported time is measured from PlaybackFirstFrame. At 30 fps with a first frame of
        /// 0, frame 45 reports 45 / 30 * 1000 = 1500 ms. Playback counts as finished once the
        /// player reaches PlaybackLastFrame.
        /// </summary>
        private void playbar_PlayTimeUpdating(object sender, PreviewTimerEventArgs args)
        {
            if (fbrPlayer != null)
            {
                // get between start and end
                var playbackCurrentFrame = fbrPlayer.CurrentFrame;
                playbackCurrentFrame -= PlaybackFirstFrame;
                var time = FrameAsTime(playbackCurrentFrame);
                args.CurrentTime = time;

                if (fbrPlayer.CurrentFrame >= PlaybackLastFrame)
                {
                    args.Finished = true;
                }
            }
        }

        /// <summary>
        /// The scrub time arrives in milliseconds. For example, 2500 ms at 30 fps gives 2.5 * 30 =
        /// 75 frames, which is then offset by PlaybackFirstFrame.
        /// </summary>
        private void playbar_Scrubbing(int time)
        {
            var timeSecs = time / 1000.0f;
            var targetFrame = TimeAsFrame(timeSecs);
            targetFrame += PlaybackFirstFrame;
            fbrPlayer.GotoFrame(targetFrame);
        }

        private void playbar_PlayTimeReset(object sender, EventArgs e)
        {
            fbrPlayer.GotoFrame(PlaybackFirstFrame);
        }

        private void playbar_PlayPauseChanged(object sender, EventArgs e)
        {
            // Play is called first, and then the pause state is copied from the play bar, so a
            // paused bar leaves the player paused.
            fbrPlayer.Play();
            fbrPlayer.Pause = playbar.Paused;
        }

        public int FrameAsTime(int currentFrame)
        {
            // The result is truncated, so 10 frames at 30 fps gives 333 ms, not 333.3.
            return (int)((float)currentFrame / (float)fbrPlayer.FramesPerSec * 1000f);
        }

        public int TimeAsFrame(float secs)
        {
            // Math.Round rounds halves to even here, so 2.5 frames becomes 2 and 3.5 frames
            // becomes 4.
            return (int)Math.Round(secs * fbrPlayer.FramesPerSec);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(Color.Black);
        }

        private int PlaybackFirstFrame { get; set; }

        private int PlaybackLastFrame
        {
            get
            {
                if (playbackLastFrame != -1) return playbackLastFrame;
                // Falls back to the player's last zero-based frame when no end frame has been set.
                return fbrPlayer.Frames - 1;
            }
            set => playbackLastFrame = value;
        }

        public void LoadFBR(string filename, bool play)
        {
            // Reloading the file that is already loaded does nothing, which preserves the current
            // position.
            if (filename == fbrPlayer.Filename) return;

            if (fbrPlayer.IsMovieLoaded)
            {
                fbrPlayer.UnloadFile();
            }

            // An empty name leaves the player with nothing loaded after any previous file has been
            // unloaded.
            if (string.IsNullOrEmpty(filename)) return;

            fbrPlayer.LoadFile(filename);

            PlaybackFirstFrame = 0;

            fbrPlayer.GotoFrame(0);
            // With PlaybackFirstFrame at 0, FrameAsTime(0) is 0, so TotalTime equals the player's
            // Length.
            playbar.TotalTime = fbrPlayer.Length - FrameAsTime(0);
            playbar.CurrentTime = 0;
            playbar.Invalidate();

            if (play)
            {
                fbrPlayer.Play();
                playbar.Paused = false;
            }
        }

        /// <summary>
        /// Builds the child controls: the play bar starts paused with zero times, the player host
        /// fills the control, and the context menu lists the MP4 item, then the project-size item,
        /// then the original-size item.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(PreviewHost));
            playbar = new PreviewPlayBar();
            fbrPlayerHost = new ElementHost();
            fbrPlayer = new ScreenRecordingPlayerWpf();
            contextMenu = new ContextMenuStrip(components);
            menuItemSaveToMp4 = new ToolStripMenuItem();
            menuItemSaveToPngOriginalSize = new ToolStripMenuItem();
            menuItemSaveToPngProjectSize = new ToolStripMenuItem();
            contextMenu.SuspendLayout();
            SuspendLayout();
            //
            // playbar
            //
            playbar.CurrentTime = 0;
            resources.ApplyResources(playbar, "playbar");
            playbar.Name = "playbar";
            playbar.Paused = true;
            playbar.SupportsPlayback = true;
            playbar.TotalTime = 0;
            //
            // fbrPlayerHost
            //
            fbrPlayerHost.Dock = DockStyle.Fill;
            fbrPlayerHost.Location = new Point(0, 0);
            fbrPlayerHost.Name = "fbrPlayer";
            fbrPlayerHost.Size = new Size(432, 294);
            fbrPlayerHost.BackColor = MetroTheme.ColorTable.WindowBottomPanelColor;
            fbrPlayerHost.TabIndex = 2;
            fbrPlayerHost.Child = fbrPlayer;
            //
            // contextMenu
            //
            contextMenu.Items.AddRange(new ToolStripItem[] { menuItemSaveToMp4, menuItemSaveToPngProjectSize, menuItemSaveToPngOriginalSize });
            contextMenu.Name = "contextMenu";
            resources.ApplyResources(contextMenu, "contextMenu");
            //
            // menuItemSaveToMp4
            //
            menuItemSaveToMp4.Name = "menuItemSaveToMp4";
            resources.ApplyResources(menuItemSaveToMp4, "menuItemSaveToMp4");
            menuItemSaveToMp4.Click += menuItemSaveToMp4_Click;
            //
            // menuItemSaveToPngOriginalSize
            //
            menuItemSaveToPngOriginalSize.Name = "menuItemSaveToPngOriginalSize";
            resources.ApplyResources(menuItemSaveToPngOriginalSize, "menuItemSaveToPngOriginalSize");
            menuItemSaveToPngOriginalSize.Click += menuItemSaveToPngOriginalSize_Click;
            //
            // menuItemSaveToPngProjectSize
            //
            menuItemSaveToPngProjectSize.Name = "menuItemSaveToPngProjectSize";
            resources.ApplyResources(menuItemSaveToPngProjectSize, "menuItemSaveToPngProjectSize");
            menuItemSaveToPngProjectSize.Click += menuItemSaveToPngProjectSize_Click;
            //
            // PreviewHost
            //
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(fbrPlayerHost);
            Controls.Add(playbar);
            Name = "PreviewHost";
            resources.ApplyResources(this, "$this");
            contextMenu.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
