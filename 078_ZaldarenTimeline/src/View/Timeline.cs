/*
 * Hosts a TimelineTable built by reflection from a caller-chosen type, surrounds it with vertical
 * and horizontal scroll bars, a bottom strip with play, stop, zoom slider and total-time label,
 * and a hidden text box for in-place edits. Internal Notify methods wrap a value in event args and
 * pass it to a protected virtual On method that raises the matching public event, so subclasses
 * can intercept each notification. The bottom strip is re-laid out in OnNotifyPanelResized
 * whenever hPanel resizes or a new panel width is reported. Keyboard scroll methods move a scroll
 * bar by one cell and, during a drag, shift or resize the selected time layers by that same cell
 * width. Spacebar presses toggle playback through a small state machine, with a polling timer that
 * detects the key's release.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Properties;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.NavigationBar;
using RectangleExtensions = Zaldaren.Drawing.RectangleExtensions;

namespace Zaldaren.Timeline.View
{
    public class Timeline : BaseUserControl
    {
        /// <summary>
        /// High bit of the GetAsyncKeyState result, set while the key is physically held down.
        /// </summary>
        private const int AsyncKeyStateDownMask = 0x8000;
        /// <summary>
        /// How often, in milliseconds, the held spacebar is re-checked while the polling timer
        /// runs.
        /// </summary>
        private const int SpacebarKeyStatePollingIntervalMilliseconds = 50;

        private IContainer components;
        private Panel hPanel;
        private Panel hPanelPadding;
        private Panel vPanel;
        internal MetroVScrollBar vScrollBar;
        private Panel panelGrip;
        public TextBox textBox;
        private ToolTipEx toolTipEx;
        internal MetroHScrollBar hScrollBar;
        private NavigationButton closeButton;
        /// <summary>
        /// Close button images for the normal, hover and selected states, fetched once per instance
        /// from the shared stock resources.
        /// </summary>
        private readonly Image closeImage = StockResources.GetSharedImage("TimelineClose.png");
        private readonly Image closeHoverImage = StockResources.GetSharedImage("NavigationChevronDownHover.png");
        private readonly Image closeSelectedImage = StockResources.GetSharedImage("NavigationChevronDownSelected.png");
        protected Panel zoomPanel;
        private TimelinePlayButton playButton;
        private TimelinePlayButton stopButton;
        private Panel buttonRightSpacer;
        private MetroZoomSlider zoomControl;
        private LabelEx labelTotalTime;
        /// <summary>
        /// Created once in the constructor from the supplied type and never replaced, so every
        /// pass-through member works on the same table.
        /// </summary>
        private readonly TimelineTable timeline;
        /// <summary>
        /// Runs only between an accepted spacebar press and its release; it belongs to the
        /// components container, so Dispose releases it.
        /// </summary>
        private readonly Timer spacebarKeyStatePollingTimer;
        private readonly SpacebarKeyStateMachine spacebarKeyStateMachine = new();

        /// <summary>
        /// Uses the stock table and context menu types; the other constructor lets subclasses
        /// substitute their own.
        /// </summary>
        public Timeline(ITimelineServiceProvider timelineServiceProvider)
            : this(timelineServiceProvider, typeof (TimelineTable), typeof (TimeLayerContextMenu))
        {
        }

        /// <summary>
        /// Order matters: the service provider is set before any child control is created, the
        /// table is created after InitializeComponent because it receives this control, and the
        /// BringToFront calls set the z-order, so the zoomPanel, brought forward last, sits above
        /// the table.
        /// </summary>
        public Timeline(
            ITimelineServiceProvider timelineServiceProvider,
            Type timelinetabletype,
            Type timeLayerContextMenuType)
        {
            TimelineContext.TimelineServiceProvider = timelineServiceProvider;
            InitializeComponent();
            InitializeTextEditField();
            // Passing components puts the timer in the same container that Dispose releases.
            spacebarKeyStatePollingTimer = new Timer(components)
            {
                Interval = SpacebarKeyStatePollingIntervalMilliseconds
            };
            spacebarKeyStatePollingTimer.Tick += PollSpacebarKeyState;
            // Fixed sizes: the right column is 21 pixels wide, the grip is one pixel narrower, and
            // the padding under the vertical bar is one pixel narrower than the bar itself (a
            // 16-pixel bar gives 15).
            vPanel.Width = 21;
            hPanelPadding.Width = vScrollBar.Width - 1;
            panelGrip.Width = vPanel.Width - 1;
            vScrollBar.BringToFront();
            hScrollBar.BringToFront();
            zoomControl.BringToFront();
            // The new table is added to Controls and its SelectionChanged is relayed, so selection
            // changes inside it surface through this control's own event.
            timeline = CreateTimelineTableInstance(timelinetabletype);
            timeline.SelectionChanged += timeline_SelectionChanged;
            Controls.Add(timeline);
            timeline.TimeLayerContextMenuType = timeLayerContextMenuType;
            timeline.BringToFront();

            zoomPanel.BringToFront();

            zoomControl.BackColor = MetroTheme.ColorTable.TimelineHeaderBackground;
            zoomPanel.BackColor = MetroTheme.ColorTable.TimelineHeaderBackground;

            labelTotalTime.Visible = true;
            labelTotalTime.ForeColor = MetroTheme.ColorTable.TimelineLabelTextColor;
            labelTotalTime.BackColor = MetroTheme.ColorTable.TimelineHeaderBackground;

            // The label uses the same theme font and 8-point size as the edit text box.
            labelTotalTime.Font = new DeviceIndependentFont(MetroTheme.Fontname, 8F, FontStyle.Regular, GraphicsUnit.Point,
                1, null, true);
            labelTotalTime.TextAlign = ContentAlignment.MiddleLeft;

            // tooltips
            ToolTip.SetToolTip
            (
                labelTotalTime, Properties.Resources.TotalSlideDuration, false
            );
        }

        private TimelineTable CreateTimelineTableInstance(Type timelinetabletype)
        {
            // Activator passes this control as the single constructor argument, so the type needs
            // a constructor taking a Timeline; a type that is not a TimelineTable makes the cast
            // throw InvalidCastException.
            return (TimelineTable) Activator.CreateInstance(timelinetabletype, this);
        }

        private void InitializeTextEditField()
        {
            // Starts hidden and multiline; its KeyDown handler takes Enter and Ctrl+A, and losing
            // focus ends the table's edit through the Leave handler.
            textBox = new TextBox
            {
                AcceptsReturn = true,
                AutoSize = false,
                BorderStyle = BorderStyle.None,
                Font = new DeviceIndependentFont(MetroTheme.Fontname, 8F, FontStyle.Regular,
                    GraphicsUnit.Point, 1, null, true),
                Location = new Point(88, 40),
                Multiline = true,
                Name = "textBox",
                Size = new Size(100, 16),
                TabIndex = 2,
                Text = "",
                Visible = false
            };
            textBox.KeyDown += textBox_KeyDown;
            textBox.Leave += textBox_Leave;

            Controls.Add(textBox);
        }

        public TimelineTable TimelineTable
        {
            get => timeline;
        }

        public ITimelineService TimelineService
        {
            get => timeline.TimelineService;
            set => timeline.TimelineService = value;
        }

        /// <summary>
        /// Allows every delete by default; a subclass can override it to veto deletes for some
        /// items.
        /// </summary>
        public virtual bool CanPerformDelete(IList<ITime> items)
        {
            return true;
        }

        /// <summary>
        /// The components container owns the tooltip and the spacebar polling timer, so both are
        /// released here when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public event TimeObjectEvent BringTimeObjectToFront;

        /// <summary>
        /// Each Notify method follows this shape: build the args, then route them through the
        /// virtual On method, so an override runs in place of the raise unless it calls the base.
        /// </summary>
        internal void NotifyBringTimeObjectToFront(ITime time)
        {
            OnBringTimeObjectToFront(new TimeObjectEventArgs(time));
        }

        protected virtual void OnBringTimeObjectToFront(TimeObjectEventArgs e)
        {
            if (BringTimeObjectToFront != null)
            {
                BringTimeObjectToFront(this, e);
            }
        }

        public event TimeObjectEvent SendTimeObjectToBack;

        internal void NotifySendTimeObjectToBack(ITime time)
        {
            OnSendTimeObjectToBack(new TimeObjectEventArgs(time));
        }

        protected virtual void OnSendTimeObjectToBack(TimeObjectEventArgs e)
        {
            if (SendTimeObjectToBack != null)
            {
                SendTimeObjectToBack(this, e);
            }
        }

        public event EventHandler? TimelineUndock;

        internal void NotifyTimelineUndock()
        {
            OnTimelineUndock(new EventArgs());
        }

        protected virtual void OnTimelineUndock(EventArgs e)
        {
            if (TimelineUndock != null)
            {
                TimelineUndock(this, e);
            }
        }

        public event TimeObjectEvent DeleteTimeObject;

        internal void NotifyDeleteTimeObject(ITime time)
        {
            OnDeleteTimeObject(new TimeObjectEventArgs(time));
        }

        protected virtual void OnDeleteTimeObject(TimeObjectEventArgs e)
        {
            if (DeleteTimeObject != null)
            {
                DeleteTimeObject(this, e);
            }
        }

        public event TimeEvent MinTimeChanged;

        internal void NotifyMinTimeChanged(int mintime)
        {
            OnMinTimeChanged(new TimeEventArgs(mintime));
        }

        /// <summary>
        /// The label is refreshed before subscribers run, using the service's painted end time
        /// rather than the value in the args.
        /// </summary>
        protected virtual void OnMinTimeChanged(TimeEventArgs e)
        {
            UpdateTotalTimeLabel();

            if (MinTimeChanged != null)
            {
                MinTimeChanged(this, e);
            }
        }

        public event TimeEvent CachedMinTimeChanging;

        internal void NotifyCachedMinTimeChanging(int seconds)
        {
            OnCachedMinTimeChanging(new TimeEventArgs(seconds));
        }

        protected virtual void OnCachedMinTimeChanging(TimeEventArgs e)
        {
            if (CachedMinTimeChanging != null)
            {
                CachedMinTimeChanging(this, e);
            }
        }

        public event TimelineDragEvent PanelResized;

        internal void NotifyPanelResized(int x)
        {
            // The value passed in becomes the requested width of the zoom panel in
            // OnNotifyPanelResized.
            OnNotifyPanelResized(new TimelineDragEventArgs(x));
        }
        
        /// <summary>
        /// Left edge of the zoom control, just right of the play and stop buttons.
        /// </summary>
        private int ZoomControlLeft
        {
            // With the zoom panel at left 0 and the default button widths of 26 and 18, this gives
            // 44.
            get => (zoomPanel.Left + playButton.Width) + stopButton.Width;
        }

        /// <summary>
        /// Re-lays out the bottom strip: the zoom panel takes the scroll bar's height, sits on the
        /// parent's bottom edge and is at least MinPanelWidth wide, and the horizontal bar takes
        /// the remaining width. Needs a parent and an assigned TimelineService.
        /// </summary>
        protected virtual void OnNotifyPanelResized(TimelineDragEventArgs e)
        {
            this.zoomPanel.Height = hScrollBar.Height;
            // The zoom panel is added directly to this control, so its parent is this control.
            this.zoomPanel.Top = this.zoomPanel.Parent!.ClientSize.Height - this.zoomPanel.Height;
            // A requested width of 100 with a MinPanelWidth of 174 gives 174; wider requests are
            // kept as they are.
            this.zoomPanel.Width = Math.Max(e.X, timeline.TimelineService!.MinPanelWidth);
            this.zoomControl.Left = ZoomControlLeft;
            // With a client width of 536, a zoom panel of 174 and a 20-pixel grip, the scroll bar
            // gets 342 pixels.
            this.hScrollBar.Width = base.ClientRectangle.Width - (this.zoomPanel.Width + this.panelGrip.Width);

            if (PanelResized != null)
            {
                PanelResized(this, e);
            }
            // True also invalidates child controls, so the scroll bars and panels repaint with
            // their new sizes.
            Invalidate(true);
        }

        public event TimelineDragEvent PlayheadMoving;

        internal void NotifyPlayheadMoving(int x)
        {
            OnPlayheadMoving(new TimelineDragEventArgs(x));
        }

        protected virtual void OnPlayheadMoving(TimelineDragEventArgs e)
        {
            if (PlayheadMoving != null)
            {
                PlayheadMoving(this, e);
            }
        }

        public event EventHandler? PlayheadMoved;

        internal void NotifyPlayheadMoved()
        {
            OnPlayheadMoved(EventArgs.Empty);
        }

        protected virtual void OnPlayheadMoved(EventArgs e)
        {
            if (PlayheadMoved != null)
            {
                PlayheadMoved(this, e);
            }
        }

        public event TimelineDragEvent TimelineCuePointMoved;

        /// <summary>
        /// The index travels with the x position in the args, so handlers can tell which cue point
        /// moved.
        /// </summary>
        internal void NotifyMarkerMoved(int x, int index)
        {
            OnTimelineCuePointMoved(new TimelineDragEventArgs(x, index));
        }

        protected virtual void OnTimelineCuePointMoved(TimelineDragEventArgs e)
        {
            TimelineCuePointMoved?.Invoke(this, e);
        }

        public event TimelineDragEvent InMarkerMoved;

        internal void NotifyInMarkerMoved(int x)
        {
            OnInMarkerMoved(new TimelineDragEventArgs(x));
        }

        protected virtual void OnInMarkerMoved(TimelineDragEventArgs e)
        {
            if (InMarkerMoved != null)
            {
                InMarkerMoved(this, e);
            }
        }

        public event TimelineDragEvent OutMarkerMoved;

        internal void NotifyOutMarkerMoved(int x)
        {
            OnOutMarkerMoved(new TimelineDragEventArgs(x));
        }

        protected virtual void OnOutMarkerMoved(TimelineDragEventArgs e)
        {
            if (OutMarkerMoved != null)
            {
                OutMarkerMoved(this, e);
            }
        }

        public event BlankSelectedEvent BlankRegionSelected;

        internal void NotifyBlankRegionSelected(Rectangle location)
        {
            OnBlankRegionSelected(new BlankSelectorEventArgs(location));
        }

        protected virtual void OnBlankRegionSelected(BlankSelectorEventArgs e)
        {
            if (BlankRegionSelected != null)
            {
                BlankRegionSelected(this, e);
            }
        }

        public event EventHandler SelectionChanged;

        internal void NotifySelectionChanged()
        {
            OnSelectionChanged(new EventArgs());
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        public event EventHandler? AnimationSelected;

        internal void NotifyAnimationSelected()
        {
            OnAnimationSelected(EventArgs.Empty);
        }

        /// <summary>
        /// Private, unlike most other On methods, so subclasses cannot intercept this event.
        /// </summary>
        private void OnAnimationSelected(EventArgs e)
        {
            AnimationSelected?.Invoke(this, e);
        }


        public event CheckedEventHandler HideAllToggle;

        internal void NotifyHideAllToggle(bool allHidden)
        {
            OnHideAllToggle(new CheckedEventArgs(allHidden));
        }

        protected virtual void OnHideAllToggle(CheckedEventArgs e)
        {
            if (HideAllToggle != null)
            {
                HideAllToggle(this, e);
            }
        }

        public event CheckedEventHandler LockAllToggle;

        internal void NotifyLockAllToggle(bool allLocked)
        {
            OnLockAllToggle(new CheckedEventArgs(allLocked));
        }

        protected virtual void OnLockAllToggle(CheckedEventArgs e)
        {
            if (LockAllToggle != null)
            {
                LockAllToggle(this, e);
            }
        }

        internal void NotifyTimelineZoomChanged()
        {
            // Copies the service's zoom level into the slider, so the slider shows zoom changes
            // made elsewhere; needs an assigned TimelineService.
            this.zoomControl.Value = this.TimelineTable.TimelineService!.ZoomLevel;
        }

        public event EventHandler? TimeVisibilityChanged;

        internal void NotifyTimeVisibilityChanged()
        {
            OnTimeVisibilityChanged(EventArgs.Empty);
        }

        protected virtual void OnTimeVisibilityChanged(EventArgs e)
        {
            if (TimeVisibilityChanged != null)
            {
                TimeVisibilityChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when a scrubbing operation is initiated by clicking on the playhead.
        /// </summary>
        public event ScrubbingEvent ScrubbingStart;

        /// <summary>
        /// Occurs when the user drags the playhead to any other time value.
        /// </summary>
        public event ScrubbingEvent Scrubbing;

        /// <summary>Occurs when a scrubbing operation is completed.</summary>
        public event ScrubbingEvent ScrubbingEnd;

        /// <summary>Occurs when the current playing time is changed.</summary>
        public event ScrubbingEvent TimeChanged;

        internal void NotifyTimeChanged(int seconds)
        {
            OnTimeChanged(new ScrubbingEventArgs(seconds));
        }

        /// <summary>
        /// Private, so TimeChanged cannot be intercepted by a subclass the way the scrubbing events
        /// can.
        /// </summary>
        private void OnTimeChanged(ScrubbingEventArgs e)
        {
            if (TimeChanged != null)
            {
                TimeChanged(this, e);
            }
        }

        internal void NotifyStartScrubbing(int seconds)
        {
            OnStartScrubbing(new ScrubbingEventArgs(seconds));
        }

        protected virtual void OnStartScrubbing(ScrubbingEventArgs e)
        {
            if (ScrubbingStart != null)
            {
                ScrubbingStart(this, e);
            }
        }

        internal void NotifyScrubbing(int seconds)
        {
            OnScrubbing(new ScrubbingEventArgs(seconds));
        }

        protected virtual void OnScrubbing(ScrubbingEventArgs e)
        {
            if (Scrubbing != null)
            {
                Scrubbing(this, e);
            }
        }

        internal void NotifyEndScrubbing(int seconds)
        {
            OnEndScrubbing(new ScrubbingEventArgs(seconds));
        }

        protected virtual void OnEndScrubbing(ScrubbingEventArgs e)
        {
            if (ScrubbingEnd != null)
            {
                ScrubbingEnd(this, e);
            }
        }

        /// <summary>
        /// Builds the child controls with layout suspended and resumes it once at the end. hPanel
        /// is docked at the bottom and vPanel on the right, while the zoom panel is only anchored,
        /// so OnNotifyPanelResized positions it. Inside it, the play and stop buttons and a spacer
        /// are docked left, the total-time label is docked right and the slider fills the rest,
        /// with a range of 1 to 11 and a start value of 3. StopButton refers to stopButton, which
        /// is created at the start of this method.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            hPanel = new Panel();
            hPanelPadding = new Panel();
            zoomControl = new MetroZoomSlider();
            labelTotalTime = new LabelEx();
            playButton = new TimelinePlayButton();
            stopButton = new TimelinePlayButton();
            buttonRightSpacer = new Panel();
            zoomPanel = new Panel();
            hScrollBar = new MetroHScrollBar();
            panelGrip = new Panel();
            vPanel = new Panel();
            vScrollBar = new MetroVScrollBar();
            toolTipEx = new ToolTipEx(components);
            closeButton = new NavigationButton();
            hPanel.SuspendLayout();
            vPanel.SuspendLayout();
            SuspendLayout();
            // 
            // hPanel
            // 
            hPanel.Controls.Add(hScrollBar);
            hPanel.Controls.Add(hPanelPadding);
            hPanel.Location = new Point(0, 207);
            hPanel.Name = "hPanel";
            hPanel.Size = new Size(536, 21);
            hPanel.Dock = DockStyle.Bottom;
            hPanel.TabIndex = 0;
            hPanel.Resize += hPanel_Resize;
            hPanel.Paint += hPanel_Paint;
            // 
            // hPanelPadding
            // 
            hPanelPadding.AutoScroll = false;
            hPanelPadding.BackColor = Color.Transparent;
            hPanelPadding.Location = new Point(1, 0);
            hPanelPadding.Name = "hPanelPadding";
            hPanelPadding.Size = new Size(18, 15);
            hPanelPadding.TabIndex = 3;
            hPanelPadding.Dock = DockStyle.Right;
            hPanelPadding.Paint += hPanelPadding_Paint;
            // 
            // zoomPanel
            // 
            zoomPanel.AutoScroll = false;
            zoomPanel.Controls.Add(labelTotalTime);
            zoomPanel.Controls.Add(zoomControl);
            zoomPanel.Controls.Add(buttonRightSpacer);
            zoomPanel.Controls.Add(stopButton);
            zoomPanel.Controls.Add(playButton);
            zoomPanel.BackColor = Color.White;
            zoomPanel.ForeColor = Color.White;
            zoomPanel.Location = new Point(0, 194);
            zoomPanel.Padding = new Padding(1, 1, 0, 0);
            zoomPanel.Name = "zoomPanel";
            zoomPanel.Size = new Size(174, 30);
            zoomPanel.TabIndex = 3;
            zoomPanel.Paint += zoomPanel_Paint;
            zoomPanel.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            // 
            // stopButton
            // 
            StopButton.Mode = TimelinePlayButtonMode.Stop;
            stopButton.Dock = DockStyle.Left;
            stopButton.Width = 18;
            stopButton.PlaybackChanged += stopButton_PlaybackChanged;
            // 
            // playButton
            // 
            playButton.Dock = DockStyle.Left;
            playButton.PlaybackChanged += playButton_PlaybackChanged;
            playButton.Width = 26;
            // 
            // buttonRightSpacer
            // 
            buttonRightSpacer.Dock = DockStyle.Left;
            buttonRightSpacer.Width = 10;
            // 
            // zoomControl
            // 
            zoomControl.BackColor = Color.White;
            zoomControl.ForeColor = Color.White;
            zoomControl.Size = new Size(116, 17);
            zoomControl.Location = new Point(ZoomControlLeft, 2);
            zoomControl.MaxVal = 11;
            zoomControl.MinVal = 1;
            zoomControl.DrawLeftBorder = true;
            zoomControl.Name = "zoomControl";
            zoomControl.TabIndex = 3;
            zoomControl.Value = 3;
            zoomControl.Dock = DockStyle.Fill;
            zoomControl.ZoomChanged += zoomControl_ZoomChanged;
            // 
            // labelTotalTime
            // 
            // Right column: the slide's total duration aligned to the far right edge.
            labelTotalTime.Size = new Size(50, 20);
            labelTotalTime.Dock = DockStyle.Right;
            // 
            // hScrollBar
            // 
            hScrollBar.Location = new Point(zoomPanel.Right, 0);
            hScrollBar.Name = "hScrollBar";
            hScrollBar.Size = new Size(300, 15);
            hScrollBar.TabIndex = 0;
            hScrollBar.Scroll += hScrollBar_Scroll;
            hScrollBar.Dock = DockStyle.Right;
            // 
            // panelGrip
            // 
            panelGrip.Dock = DockStyle.Right;
            panelGrip.Location = new Point(519, 1);
            panelGrip.Name = "panelGrip";
            panelGrip.Size = new Size(20, 15);
            panelGrip.TabIndex = 2;
            // 
            // vPanel
            // 
            vPanel.Controls.Add(vScrollBar);
            vPanel.Name = "vPanel";
            vPanel.Size = new Size(21, 207);
            vPanel.Dock = DockStyle.Right;
            vPanel.TabIndex = 1;
            vPanel.Paint += vPanel_Paint;
            // 
            // vScrollBar
            // 
            vScrollBar.Dock = DockStyle.Fill;
            vScrollBar.Location = new Point(0, 25);
            vScrollBar.Name = "vScrollBar";
            vScrollBar.Size = new Size(16, 207);
            vScrollBar.TabIndex = 0;
            vScrollBar.Scroll += vScrollBar_Scroll;
            // 
            // toolTipEx
            // 
            toolTipEx.AutoPopDelay = 5000;
            // 
            // closeButton
            // 
            closeButton.Dock = DockStyle.Top;
            closeButton.BackColor = Color.FromArgb(0xD0, 0xD4, 0xDD);
            closeButton.Location = new Point(0, 0);
            closeButton.Size = new Size(closeImage.Width, closeImage.Height + 7);
            closeButton.Name = "closeButton";
            closeButton.TabIndex = 1;
            closeButton.ButtonImage = closeImage;
            closeButton.ButtonHoverImage = closeHoverImage;
            closeButton.ButtonSelectedImage = closeSelectedImage;
            closeButton.Click += closeButton_Click;
            closeButton.FlipButton = true;
            // 
            // Timeline
            // 
            Controls.Add(vPanel);
            Controls.Add(hPanel);
            Controls.Add(zoomPanel);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "Timeline";
            Size = new Size(536, 224);
            hPanel.ResumeLayout(false);
            vPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Draws only the right and bottom edges of the padding as one connected line; Right and
        /// Bottom lie just outside the client area, hence the minus one. An 18 by 15 area gives the
        /// points (17,0), (17,14) and (0,14).
        /// </summary>
        private void hPanelPadding_Paint(object sender, PaintEventArgs e)
        {
            using (var borderPen = new Pen(MetroScrollBarRenderer.TrackBorderColor))
            {
                var rect = hPanelPadding.ClientRectangle;

                var p = new Point[3];
                p[0] = new Point(rect.Right - 1, rect.Top);
                p[1] = new Point(rect.Right - 1, rect.Bottom - 1);
                p[2] = new Point(rect.Left, rect.Bottom - 1);

                e.Graphics.DrawLines(borderPen, p);
            }
        }

        public event EventHandler? Closing;

        internal void NotifyClosing()
        {
            OnClosing(new EventArgs());
        }

        protected virtual void OnClosing(EventArgs e)
        {
            if (Closing != null)
            {
                Closing(this, e);
            }
        }

        /// <summary>
        /// Clicking the close button raises Closing; the control does not hide or dispose itself.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            NotifyClosing();
        }

        /// <summary>
        /// Gives callers the close button under this name, so they can restyle it or attach their
        /// own handlers.
        /// </summary>
        public NavigationButton MinimizeButton
        {
            get => closeButton;
        }

        /// <summary>
        /// Looks two levels up the parent chain; it returns null when either parent is missing or
        /// the grandparent is not a TimelineTabControl.
        /// </summary>
        public TimelineTabControl? TabControl
        {
            get
            {
                if (Parent is not null && Parent.Parent is not null)
                {
                    return Parent.Parent as TimelineTabControl;
                }

                return null;
            }
        }

        public virtual bool ShowTimeManagerName
        {
            // The name is shown when there is no tab control or its tabs are hidden, since the
            // tabs would otherwise show it.
            get => (TabControl == null) || (TabControl.ShowTabs == false);
        }

        public void CacheScrolling()
        {
            timeline.CacheScrolling();
        }

        /// <summary>
        /// These members use the null-forgiving operator on TimelineService, so calling them before
        /// a service is assigned throws NullReferenceException.
        /// </summary>
        public bool BlankSelectorVisible
        {
            get => TimelineService!.BlankSelectorVisible;
            set => TimelineService!.BlankSelectorVisible = value;
        }

        public int BlankSelectorStartTime
        {
            get => TimelineService!.BlankSelectorStartTime;
        }

        public int BlankSelectorEndTime
        {
            get => TimelineService!.BlankSelectorEndTime;
        }

        public int PanelWidth
        {
            get => TimelineService!.PanelWidth;
            set => TimelineService!.PanelWidth = value;
        }


        public bool IsFocused
        {
            get => timeline.Focused;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Replaces the default background fill with the application's background painter for
            // this control.
            Painter.PaintAppBackground(e.Graphics, FindForm(), this, new Rectangle());
        }

        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // A vertical scroll first closes any open in-place edit, then repaints the table at
            // its new offset.
            timeline.EndEdit();
            timeline.Invalidate();
        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            timeline.Invalidate();
        }

        private void textBox_Leave(object sender, EventArgs e)
        {
            timeline.EndEdit();
        }

        private void hPanel_Paint(object sender, PaintEventArgs e)
        {
            Painter.PaintAppBackground(e.Graphics, hPanel.FindForm(), hPanel, new Rectangle());
            FloatablePanelBorderRenderer.DrawLeftBorder(e.Graphics, this, new Rectangle());
        }

        private void zoomPanel_Paint(object sender, PaintEventArgs e)
        {
            Painter.PaintAppBackground(e.Graphics, hPanel.FindForm(), zoomPanel, new Rectangle());
            FloatablePanelBorderRenderer.DrawLeftBorder(e.Graphics, this, new Rectangle());
            using var pen = new Pen(MetroTheme.ColorTable.TimelineDividerLineColor);
            e.Graphics.DrawLine(pen, zoomPanel.ClientRectangle.TopLeft(), zoomPanel.ClientRectangle.TopRight());
        }

        private void vPanel_Paint(object sender, PaintEventArgs e)
        {
            // Painting is skipped entirely when this handler runs off the main thread.
            if (!ThreadHelper.IsMainThread) return;
            Painter.PaintAppBackground(e.Graphics, vPanel.FindForm(), vPanel, new Rectangle());
        }

        private void hPanel_Resize(object sender, EventArgs e)
        {
            // Passes the current zoom panel width back in, so the strip is re-laid out for the new
            // hPanel size without changing the zoom panel width, and PanelResized is still raised.
            OnNotifyPanelResized(new TimelineDragEventArgs(zoomPanel.Width));
            hPanel.Invalidate();
        }

        private void zoomControl_ZoomChanged(object sender, ZoomChangedEventArgs e)
        {
            // Focus goes back to the table afterwards, so arrow keys and the spacebar reach it
            // rather than the slider.
            timeline.OnZoomChanged(e.Value);
            timeline.Focus();
        }

        public TimelinePlayButton PlayButton
        {
            get => playButton;
        }

        public TimelinePlayButton StopButton
        {
            get => stopButton;
        }

        public IToolTipProvider ToolTip
        {
            get => timeline.ToolTip!;
            set => timeline.ToolTip = value;
        }

        public void InvalidateScrollBars()
        {
            timeline.InvalidateScrollBars();
        }

        public void CalcAutoScroll()
        {
            timeline.CalcAutoScroll(false, null);
        }

        private void UpdateTotalTimeLabel()
        {
            // Nothing is written before a TimelineService is assigned.
            if (TimelineService == null) return;

            var ts = TimeSpan.FromMilliseconds(TimelineService.PaintedEndTime);
            // Durations with an hour part use hh:mm:ss and shorter ones use mm:ss with hundredths:
            // 83,450 ms shows as 01:23.45 and 3,725,000 ms as 01:02:05.
            labelTotalTime.Text = ts.ToString(ts.Hours > 0 ? @"hh\:mm\:ss" : @"mm\:ss\.ff");
        }

        internal void UpdateSelectionLabels()
        {
        }

        protected internal virtual void NotifyShowOnlyAtPlayheadChanged()
        {
        }

        /// <summary>
        /// Relays the table's selection change as this control's own SelectionChanged, dropping the
        /// layer details from the args.
        /// </summary>
        private void timeline_SelectionChanged(object sender, LayerSelectionEventArgs e)
        {
            UpdateSelectionLabels();
            NotifySelectionChanged();
        }

        private void playButton_PlaybackChanged(object sender, PlaybackEventArgs e)
        {
            NotifyPlaybackChanged(e.Play);
            // Returning focus to the table after a button click keeps keyboard shortcuts working.
            timeline.Focus();
        }

        private void stopButton_PlaybackChanged(object sender, PlaybackEventArgs e)
        {
            NotifyPlaybackStopped();
            timeline.Focus();
        }

        /// <summary>
        /// If playing, will pause the Timeline, and opposite.
        /// </summary>
        public void PlayPause()
        {
            playButton.PlayPause();
        }

        public void HandleSpacebarKeyDown()
        {
            // Playback toggles only when the state machine's Press() reports true; the timer then
            // polls the physical key, so a release still resets the state even if the key-up
            // handler is not called.
            if (spacebarKeyStateMachine.Press())
            {
                spacebarKeyStatePollingTimer.Start();
                PlayPause();
            }
        }

        /// <summary>
        /// Also called from the polling tick, so the state machine is released and the timer
        /// stopped on either path.
        /// </summary>
        public void HandleSpacebarKeyUp()
        {
            spacebarKeyStateMachine.Release();
            spacebarKeyStatePollingTimer.Stop();
        }

        private void PollSpacebarKeyState(object? sender, EventArgs e)
        {
            // When the high bit is clear the spacebar is no longer held, and the release is
            // handled as if a key-up had arrived.
            if ((user32.GetAsyncKeyState((ushort)Keys.Space) & AsyncKeyStateDownMask) == 0)
            {
                HandleSpacebarKeyUp();
            }
        }

        public void StopPlayback()
        {
            // Pauses through the play button, so its playing state and look stay consistent with
            // playback.
            PlayButton.PausePlayback();
        }

        /// <summary>
        /// Occurs when a playback button is clicked.
        /// </summary>
        public event PlaybackEventHandler PlaybackChanged;

        internal void NotifyPlaybackChanged(bool play)
        {
            OnPlaybackChanged(new PlaybackEventArgs(play));
        }

        protected virtual void OnPlaybackChanged(PlaybackEventArgs e)
        {
            if (PlaybackChanged != null)
            {
                PlaybackChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the timeline stops playback.
        /// </summary>
        public event EventHandler? PlaybackStopped;

        internal void NotifyPlaybackStopped()
        {
            OnPlaybackStopped();
        }

        protected virtual void OnPlaybackStopped()
        {
            PlaybackStopped?.Invoke(this, EventArgs.Empty);
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Moving focus to the table makes the text box lose focus, and its Leave handler then
            // ends the edit.
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                timeline.Focus();
            }
            else if (e.KeyData == (Keys.Control | Keys.A))
            {
                // Ctrl+A is handled here explicitly and selects the whole text.
                e.Handled = true;
                textBox.SelectAll();
            }
        }

        public int CurrentTime
        {
            get => TimelineService!.CurrentTime;
        }

        public void ScrollDown()
        {
            // Does nothing while the bar is disabled.
            if (!vScrollBar.Enabled) return;
            // The largest offset still leaves the last row in view under the header: a Maximum of
            // 500, a table height of 221 and a header of 20 give 500 minus 200, which is 300.
            var maxPossibleValue = vScrollBar.Maximum - (timeline.ClientRectangle.Height -
                                                         (TimelineService!.HeaderHeight + 1));
            // Steps one cell down, or snaps to the limit: a value of 290 plus a cell of 20 would
            // pass 300, so the value becomes 300.
            if ((vScrollBar.Value + TimelineService.DefaultCellHeight) < maxPossibleValue)
            {
                vScrollBar.Value = vScrollBar.Value + TimelineService.DefaultCellHeight;
            }
            else
            {
                vScrollBar.Value = maxPossibleValue;
            }
        }

        public void ScrollUp()
        {
            if (!vScrollBar.Enabled) return;
            // Steps one cell up, or clamps to 0 when a full step would reach or pass the top.
            if ((vScrollBar.Value - TimelineService!.DefaultCellHeight) > 0)
            {
                vScrollBar.Value = vScrollBar.Value - TimelineService.DefaultCellHeight;
            }
            else
            {
                vScrollBar.Value = 0;
            }
        }

        public void ScrollLeft()
        {
            if (!hScrollBar.Enabled)
            {
                return;
            }

            // Steps left by one cell; when that would reach or pass 0 the bar is clamped to 0 and
            // the method returns before any layer is moved.
            if ((hScrollBar.Value - TimelineService!.CellWidth) > 0)
            {
                hScrollBar.Value = hScrollBar.Value - TimelineService.CellWidth;
            }
            else
            {
                hScrollBar.Value = 0;
                return;
            }

            // While the end-time line is being dragged, the total duration shrinks by one interval
            // but never below the painted end time.
            if (timeline.DragOperation == TimelineDragContext.DragOperations.EndTime)
            {
                TimelineService.TimeManager.TotalDuration = Math.Max(
                    TimelineService.TimeManager.TotalDuration - TimelineService.Interval,
                    TimelineService.PaintedEndTime);
            }

            // With a focused layer, every selected time layer without children follows the focused
            // layer's drag edge by one cell, and SetLocation receives that edge with the new
            // rectangle.
            var focused = timeline.Layers.FocusedLayer;
            if (focused != null)
            {
                switch (focused.DragEdge)
                {
                    // A left-edge drag moves the left edge one cell left and widens the rectangle
                    // by the same amount, so the right edge stays put.
                    case DragEdge.SizeL:
                        foreach (var layer in timeline.Layers.SelectedLayers)
                        {
                            var tlayer = layer as TimeLayer;
                            if (tlayer != null && !tlayer.Time.HasChildren)
                            {
                                var rect = tlayer.Location;
                                rect.Offset((float)-TimelineService.CellWidth, 0);
                                rect.Width = rect.Width + TimelineService.CellWidth;
                                tlayer.SetLocation(focused.DragEdge, rect);
                            }
                        }

                        break;
                    // A right-edge drag narrows by one cell; if the width would go negative, the
                    // rectangle moves left one cell and keeps one cell of width (a width of 10
                    // with a cell of 20 moves X by 20 and sets the width to 20).
                    case DragEdge.SizeR:
                        foreach (var layer in timeline.Layers.SelectedLayers)
                        {
                            var tlayer = layer as TimeLayer;
                            if (tlayer != null && !tlayer.Time.HasChildren)
                            {
                                var rect = tlayer.Location;
                                if ((rect.Width - TimelineService.CellWidth) < 0)
                                {
                                    rect.X = rect.X - TimelineService.CellWidth;
                                    rect.Width = TimelineService.CellWidth;
                                }
                                else
                                {
                                    rect.Width = rect.Width - TimelineService.CellWidth;
                                }

                                tlayer.SetLocation(focused.DragEdge, rect);
                            }
                        }

                        break;
                    // Any other drag moves the whole rectangle one cell left without changing its
                    // width.
                    default:
                        foreach (var layer in timeline.Layers.SelectedLayers)
                        {
                            var tlayer = layer as TimeLayer;
                            if (tlayer != null && !tlayer.Time.HasChildren)
                            {
                                var rect = tlayer.Location;
                                rect.Offset((float)-TimelineService.CellWidth, 0);

                                tlayer.SetLocation(focused.DragEdge, rect);
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Strips Ctrl and Shift, then stops playback when the Alt bit remains set and the play
        /// button is playing; it returns false without calling the base, so no key is consumed
        /// here.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            var keycode = keyData;

            // Remove control bit from current status.
            keycode &= ~Keys.Control;

            // Remove shift bit from current status.
            keycode &= ~Keys.Shift;
            // Test what key is pressed.

            if ((keycode & Keys.Alt) > 0)
            {
                if (PlayButton.Playing)
                {
                    StopPlayback();
                }
            }

            return false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Alt)
            {
                StopPlayback();
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        public void ScrollRight()
        {
            // Checked once, before the bar changes, and reused below for enabling, growing the
            // range and extending the duration.
            var endLinePastScrollMax = EndLinePastScrollMax();

            // A disabled bar is enabled again when the painted end line lies past its range, so
            // scrolling can follow it.
            SetHScrollEnabledForDragOperation(endLinePastScrollMax);

            if (!hScrollBar.Enabled)
            {
                return;
            }

            // Grows the range by one cell when the end line is past the range or the step would
            // exceed Maximum, so the step below stays within range.
            if (endLinePastScrollMax || ((hScrollBar.Value + TimelineService!.CellWidth) > hScrollBar.Maximum))
                hScrollBar.Maximum = hScrollBar.Maximum + TimelineService!.CellWidth;

            hScrollBar.Value = hScrollBar.Value + TimelineService!.CellWidth;

            // When the end line is past the range, the duration first catches up to the painted
            // end, then grows by one interval.
            if (endLinePastScrollMax)
            {
                AdjustTimelineDurationForScrollCatchUp();
                TimelineService.TimeManager.TotalDuration += TimelineService.Interval;
            }

            var focused = timeline.Layers.FocusedLayer;

            if (focused != null)
            {
                switch (focused.DragEdge)
                {
                    // A left-edge drag moves the left edge one cell right and narrows by the same
                    // amount, but keeps at least one cell: a width of 30 with a cell of 20 becomes
                    // 10 and is raised to 20.
                    case DragEdge.SizeL:
                        foreach (var layer in timeline.Layers.SelectedLayers)
                        {
                            var tlayer = layer as TimeLayer;
                            if (tlayer != null && !tlayer.Time.HasChildren)
                            {
                                var rect = tlayer.Location;
                                rect.Offset((float)TimelineService.CellWidth, 0);
                                rect.Width = rect.Width - TimelineService.CellWidth;
                                if (rect.Width < TimelineService.CellWidth)
                                    rect.Width = TimelineService.CellWidth;

                                tlayer.SetLocation(focused.DragEdge, rect);
                            }
                        }

                        break;
                    // A right-edge drag widens the rectangle by one cell and leaves its left edge
                    // in place.
                    case DragEdge.SizeR:
                        foreach (var layer in timeline.Layers.SelectedLayers)
                        {
                            var tlayer = layer as TimeLayer;
                            if (tlayer != null && !tlayer.Time.HasChildren)
                            {
                                var rect = tlayer.Location;
                                rect.Width = rect.Width + TimelineService.CellWidth;

                                tlayer.SetLocation(focused.DragEdge, rect);
                            }
                        }

                        break;
                    // Any other drag moves the whole rectangle one cell right without changing its
                    // width.
                    default:
                        foreach (var layer in timeline.Layers.SelectedLayers)
                        {
                            var tlayer = layer as TimeLayer;
                            if (tlayer != null && !tlayer.Time.HasChildren)
                            {
                                var rect = tlayer.Location;
                                rect.Offset((float)TimelineService.CellWidth, 0);

                                tlayer.SetLocation(focused.DragEdge, rect);
                            }
                        }

                        break;
                }
            }
        }

        private void SetHScrollEnabledForDragOperation(bool endLinePastScrollMax)
        {
            // Only ever enables the bar; it never disables it.
            if (!hScrollBar.Enabled && endLinePastScrollMax)
            {
                hScrollBar.Enabled = true;
            }
        }

        private void AdjustTimelineDurationForScrollCatchUp()
        {
            // Snaps the duration to the painted end only when they differ by more than one
            // interval: a painted end of 10,000 with a total of 7,000 and an interval of 1,000
            // gives 10,000, and ScrollRight then adds 1,000 for 11,000.
            if (Math.Abs(TimelineService!.PaintedEndTime - TimelineService.TimeManager.TotalDuration) >
                (TimelineService.Interval))
            {
                TimelineService.TimeManager.TotalDuration = TimelineService.PaintedEndTime;
            }
        }

        private bool EndLinePastScrollMax()
        {
            // Converts the painted end time to pixels and compares it with the scroll range, which
            // is also in pixels.
            return TimelineService!.TimeToPixel(TimelineService.PaintedEndTime) > hScrollBar.Maximum;
        }

        public void ResetScrolling()
        {
            // Returns both bars to their origin.
            vScrollBar.Value = 0;
            hScrollBar.Value = 0;
        }
    }
}
