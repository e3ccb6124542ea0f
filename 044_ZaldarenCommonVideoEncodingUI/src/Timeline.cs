/*
 * Hosts a TimeLineControl that fills the area, with a footer holding a horizontal scroll bar and a
 * TimeLineZoomControl, and passes trim and playhead state to and from that inner control.
 * Initialize hands the scroll bar, the zoom control, the player interfaces and this object, as the
 * event provider, to the inner control, and scroll events are passed straight to it. The
 * TrimEnabled setter raises the trim events itself. A closed flag, set by Close and cleared by
 * OpenVideo, suppresses those events in between.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Video.Design.CustomControls;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Common.Video.Encoding.UI
{
    public class Timeline : BaseUserControl, ITimelineEventProvider
    {
        public event TimelinePlayheadPositionChangeEventHandler PlayheadPositionChange;
        /// <summary>
        /// Each On* method is public and does nothing when no handler is attached.
        /// </summary>
        public void OnPlayheadPositionChange(int positionMilliseconds)
        {
            if (PlayheadPositionChange != null)
            {
                PlayheadPositionChange(positionMilliseconds);
            }
        }

        public event TimelineTrimStartPositionChangeEventHandler TrimStartPositionChange;
        public void OnTrimStartPositionChange(int positionMilliseconds)
        {
            if (TrimStartPositionChange != null)
            {
                TrimStartPositionChange(positionMilliseconds);
            }
        }

        public event TimelineTrimEndPositionChangeEventHandler TrimEndPositionChange;
        public void OnTrimEndPositionChange(int positionMilliseconds)
        {
            if (TrimEndPositionChange != null)
            {
                TrimEndPositionChange(positionMilliseconds);
            }
        }

        public event TimelineTrimToggledEventHandler TrimToggled;
        public void OnTrimToggled(bool enabled, int trimStartPositionMilliseconds, int trimEndPositionMilliseconds)
        {
            if (TrimToggled != null)
            {
                TrimToggled(enabled, trimStartPositionMilliseconds, trimEndPositionMilliseconds);
            }
        }

        public event TimelineTrimDisabledEventHandler TrimDisabled;
        public void OnTrimDisabled()
        {
            if (TrimDisabled != null)
            {
                TrimDisabled();
            }
        }

        public bool TrimEnabled
        {
            get
            {
                return this.timeLineControl.TrimEnabled;
            }
            set
            {
                // The inner flag changes even while closed; only the events and the repaint are
                // skipped then.
                this.timeLineControl.TrimEnabled = value;
                if (!this.closed)
                {
                    // Turning trim off raises TrimDisabled before TrimToggled. There is no change
                    // check, so setting the same value again raises the events again.
                    if (!value)
                    {
                        OnTrimDisabled();
                    }
                    // The start and end positions are read from the inner control after the flag
                    // has been stored.
                    OnTrimToggled(
                        value,
                        this.timeLineControl.RulerTrimStartLocationMilliseconds,
                        this.timeLineControl.RulerTrimEndLocationMilliseconds);
                    this.timeLineControl.Invalidate();
                }
            }
        }

        public int PlayheadPosition
        {
            get
            {
                return this.timeLineControl.RulerPlayheadMilliseconds;
            }
            set
            {
                // Unlike CurrentPositionMilliseconds, this setter does not invalidate the inner
                // control.
                this.timeLineControl.RulerPlayheadMilliseconds = value;
            }
        }

        /// <summary>
        /// False by default, so trim changes made before the first Close raise events.
        /// </summary>
        private bool closed;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.Panel panelZoom;
        public TimeLineControl timeLineControl;
        private TimeLineZoomControl timeLineZoomControl;

        public Timeline()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public void Initialize(
            IVideoPlayerEventProvider videoEventProvider,
            IVideoPlayer videoPlayer
            )
        {
            this.timeLineControl.Initialize(
                this.hScrollBar,
                this.timeLineZoomControl,
                videoEventProvider,
                videoPlayer,
                this);
        }

        public void OpenVideo(Video video, EncodingPackage encodingPackage, bool isChange)
        {
            // closed is cleared first so that enabling trim below raises TrimToggled.
            this.closed = false;
            this.timeLineControl.OpenVideo(video, encodingPackage, isChange);
            // Trim is switched on only for a fresh open whose package has trim enabled. In every
            // other case, including when isChange is true, the current trim state is left as it
            // is.
            if (encodingPackage != null && encodingPackage.TrimEnabled && !isChange)
            {
                this.TrimEnabled = true;
            }
        }

        public void Reset()
        {
            // Trim is disabled before the inner reset, so unless the timeline is closed,
            // TrimDisabled and TrimToggled report the positions as they were before Reset.
            this.TrimEnabled = false;
            this.timeLineControl.Reset();
        }

        public void Close()
        {
            // closed is set first so that disabling trim raises no events.
            this.closed = true;
            this.TrimEnabled = false;
            this.timeLineControl.Close();
            // Sets the zoom to 0, which is MinVal as the designer sets it, and raises ZoomChanged
            // if the level was higher.
            this.timeLineZoomControl.Value = 0;
        }

        /// <summary>
        /// Write-only, and it also invalidates the inner control so that the new playhead position
        /// is drawn.
        /// </summary>
        public int CurrentPositionMilliseconds
        {
            set
            {
                this.timeLineControl.RulerPlayheadMilliseconds = value;
                this.timeLineControl.Invalidate();
            }
        }

        private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            this.timeLineControl.hScrollBar_Scroll(sender, e);
        }

        /// <summary>
        /// Disposing components also disposes the zoom control, which added itself to that
        /// container in its constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.panelZoom = new System.Windows.Forms.Panel();
            this.timeLineZoomControl = new Zaldaren.Common.Video.Encoding.UI.TimeLineZoomControl(this.components);
            this.timeLineControl = new Zaldaren.Common.Video.Encoding.UI.TimeLineControl(this.components);
            this.panelFooter.SuspendLayout();
            this.panelZoom.SuspendLayout();
            this.timeLineControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.hScrollBar);
            this.panelFooter.Controls.Add(this.panelZoom);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(0, 27);
            this.panelFooter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(800, 18);
            this.panelFooter.TabIndex = 0;
            // 
            // hScrollBar
            // 
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.hScrollBar.Enabled = false;
            this.hScrollBar.LargeChange = 2;
            this.hScrollBar.Location = new System.Drawing.Point(160, 0);
            this.hScrollBar.Maximum = 1000;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(640, 18);
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // panelZoom
            // 
            this.panelZoom.BackColor = System.Drawing.Color.Transparent;
            this.panelZoom.Controls.Add(this.timeLineZoomControl);
            this.panelZoom.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelZoom.Location = new System.Drawing.Point(0, 0);
            this.panelZoom.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panelZoom.Name = "panelZoom";
            this.panelZoom.Size = new System.Drawing.Size(160, 18);
            this.panelZoom.TabIndex = 0;
            // 
            // timeLineZoomControl
            // 
            this.timeLineZoomControl.BackColor = System.Drawing.SystemColors.Control;
            this.timeLineZoomControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.timeLineZoomControl.ForeColor = System.Drawing.Color.Black;
            this.timeLineZoomControl.Location = new System.Drawing.Point(0, 0);
            this.timeLineZoomControl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.timeLineZoomControl.MaxVal = 9;
            this.timeLineZoomControl.MinVal = 0;
            this.timeLineZoomControl.Name = "timeLineZoomControl";
            this.timeLineZoomControl.Size = new System.Drawing.Size(160, 18);
            this.timeLineZoomControl.TabIndex = 0;
            this.timeLineZoomControl.Value = 0;
            // 
            // timeLineControl
            // 
            this.timeLineControl.Controls.Add(this.panelFooter);
            this.timeLineControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeLineControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timeLineControl.LastRulerWidthPixels = 0;
            this.timeLineControl.Location = new System.Drawing.Point(0, 0);
            this.timeLineControl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.timeLineControl.Name = "timeLineControl";
            this.timeLineControl.OriginalVideoEndMilliseconds = 0;
            this.timeLineControl.RulerPlayheadMilliseconds = 0;
            this.timeLineControl.RulerTrimEndLocationMilliseconds = 0;
            this.timeLineControl.RulerTrimStartLocationMilliseconds = 0;
            this.timeLineControl.Size = new System.Drawing.Size(800, 45);
            this.timeLineControl.TabIndex = 1;
            this.timeLineControl.Text = "timeLineControl";
            this.timeLineControl.TrimEnabled = false;
            // 
            // Timeline
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.timeLineControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Name = "Timeline";
            this.Size = new System.Drawing.Size(800, 45);
            this.panelFooter.ResumeLayout(false);
            this.panelZoom.ResumeLayout(false);
            this.timeLineControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
