/*
 * Draws and drives an interactive timeline grid: a left panel with one row per timed item (show,
 * lock and accessibility toggles, group carets, names), a ruler with ticks, labels and cue-point
 * markers, a cell area holding the time layers, a playhead, a selection band and an
 * end-of-timeline line. Geometry (panel width, ruler and header heights, cell width, interval) and
 * every time/pixel conversion come from the assigned timeline service, whose property-change names
 * are routed on the UI thread to redraw, zoom or scroll-bar updates. Each mouse press creates a
 * drag context that lives until the matching mouse up, and a timer keeps scrolling while a drag
 * sits beyond the visible edges. Keyboard and header-icon edits run inside timing-update or undo
 * scopes of the time manager. The owning Timeline supplies the scroll bars, play buttons and name
 * edit box, and TimelineService must be assigned before most members run, because they read it
 * directly.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Properties;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using Microsoft.Extensions.Logging;


using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Linq;

using Color = System.Drawing.Color;
using TimelineIntervalType = Zaldaren.Timeline.Model.TimelineIntervalType;
using TimelineIntervalCalculator = Zaldaren.Timeline.Model.TimelineIntervalCalculator;

namespace Zaldaren.Timeline.View
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    /// <summary>
    /// Layered-image control whose scroll position comes from the owning Timeline's scroll bars
    /// instead of the base auto-scroll, which is forced off; the left panel and ruler are painted
    /// in the custom paint passes over the layers.
    /// </summary>
    public class TimelineTable : LayeredImage
    {
        /// <summary>
        /// Horizontal layout of the left panel in pixels. Each icon column is IconSpacingAndOutline
        /// = 17 + 18 = 35 wide, and the column boundaries chain from GrpOffset: EyeOffset 24 + 35 =
        /// 59, LockOffset 59 + 35 = 94, A11yOffset 94 + 35 = 129. The hit tests use [27, 59) for
        /// the eye, [59, 94) for the lock and [94, 129) for accessibility, while DrawRow places
        /// icon boxes at 27, 62 and 97, so changing one constant moves both drawing and hit areas.
        /// </summary>
        private const int LeftMargin = 10;
        private const int RightMargin = 3;
        private const int IconSpacing = 17;
        private const int IconOutlineDimensions = 18;
        private const int HeaderIconBottomMargin = 4;
        private const int IconSpacingAndOutline = IconSpacing + IconOutlineDimensions;
        /// <summary>
        /// Left edge of the name label for rows without children; GetLayerNameLabelLeadingOffset
        /// uses 155 instead for rows with children, and the group indent is added on top of either.
        /// </summary>
        private const int BaselineLayerNameLabelXOffset = 137;
        /// <summary>
        /// Pixels added per nesting level by GetGroupIndentXOffset; BaseLayerObjectIndent is a
        /// single extra shift applied only when the time manager is an ISubSlideModel.
        /// </summary>
        private const int GroupIndentMultiplier = 18;
        private const int BaseLayerObjectIndent = 4;
        private const int GrpOffset = 24; // grouping offset
        private const int EyeOffset = GrpOffset + IconSpacingAndOutline; // 59
        private const int LockOffset = EyeOffset + IconSpacingAndOutline; // 94
        internal const int A11yOffset = LockOffset + IconSpacingAndOutline;
        internal const int IconStripLeftXOffset = 27;
        /// <summary>
        /// Type instantiated by CreateTimeLayerContextMenu when the selection is not exactly one
        /// layer; it needs a public parameterless constructor and must derive from
        /// TimeLayerContextMenu, otherwise the "as" cast yields null and ShowContextMenu shows
        /// nothing.
        /// </summary>
        public System.Type TimeLayerContextMenuType { get; set; } = typeof(TimeLayerContextMenu);
        /// <summary>
        /// Set by ShowContextMenu whenever a menu is resolved, and cleared only when the automation
        /// path refuses to show it, so it can still point at a menu that has since closed.
        /// </summary>
        public RibbonMenuContextPopup LastOpenedLayerContextMenuForAutomation => lastOpenedLayerContextMenuForAutomation;

        private RibbonMenuContextPopup lastOpenedLayerContextMenuForAutomation;

        /// <summary>
        /// The caret column starts after the accessibility column plus the row's group indent and
        /// is 35 pixels wide. Example: a top-level row in a manager that is not a sub-slide model
        /// has indent 0, giving [129, 164); a row nested one level in a sub-slide model has indent
        /// 4 + 18 = 22, giving [151, 186). Rows without children never hit.
        /// </summary>
        internal bool HitTestTimelinePanelGroupCaret(int mouseX, ITime row)
        {
            if (!row.HasChildren)
            {
                return false;
            }

            var indent = A11yOffset + GetGroupIndentXOffset(row);
            var bounds = indent + IconSpacingAndOutline;
            return mouseX >= indent && mouseX < bounds;
        }

        /// <summary>
        /// Only X is tested; the caller has already picked the row from the mouse Y, so this
        /// answers whether that row's eye column was hit.
        /// </summary>
        internal bool HitTestTimelinePanelVisibilityToggle(int mouseX, ITime row)
        {
            if (!row.CanHide)
            {
                return false;
            }

            return mouseX >= IconStripLeftXOffset && mouseX < EyeOffset;
        }

        /// <summary>
        /// Background shapes are excluded even when CanLock is true, matching DrawRow, which draws
        /// no lock box for them.
        /// </summary>
        internal bool HitTestTimelinePanelLockToggle(int mouseX, ITime row)
        {
            if (IsBackgroundShape(row) || !row.CanLock)
            {
                return false;
            }

            return mouseX >= EyeOffset && mouseX < LockOffset;
        }

        /// <summary>
        /// Hidden rows are excluded as well as background shapes, matching
        /// CanSetVisibleToAccessibilityTools and the header toggle, so the column of a hidden row
        /// does not react to clicks.
        /// </summary>
        internal bool HitTestTimelinePanelAccessibilityToolsToggle(int mouseX, ITime row)
        {
            if (IsBackgroundShape(row) || !row.CanSetVisibleToAccessibilityTools || row.Hidden)
            {
                return false;
            }

            return mouseX >= LockOffset && mouseX < A11yOffset;
        }

        /// <summary>
        /// Gates the three header icons in DrawPanelIcons and their tooltips in GetTooltip.
        /// </summary>
        public bool SupportsShowAndLockAll { get; protected set; }

        /// <summary>
        /// Exposes the drag context to subclasses; it is null between a mouse up and the next mouse
        /// down.
        /// </summary>
        protected TimelineDragContext CurrentDragContext => dragContext;

        /// <summary>
        /// Triangle handle of the playhead in control coordinates. The X is the panel width plus
        /// the playhead's pixel plus the horizontal scroll offset (zero or negative), capped at the
        /// painted-end pixel so the handle never passes the end line. Example: RulerHeight 30 and x
        /// 300 give left 293, right 308, top 20, bottom 28. Cursor, GetTooltip,
        /// IsMouseOverMinTimeIndicator and DrawPlayhead all read it.
        /// </summary>
        public RectangleF PlayheadBounds
        {
            get
            {
                var playheadX = TimelineService.PanelWidth + TimelineService.TimeToPixel(TimelineService.CurrentTime) + TimeLayerScrollOffset.X;
                var paintedEndX = TimelineService.PaintedEndTimePixels(TimeLayerScrollOffset);
                var x = Math.Min(playheadX, paintedEndX);
                var top = TimelineService.RulerHeight - 8 - 2;
                var left = x - 7;
                var right = left + 15;
                var bottom = top + 8;
                return RectangleF.FromLTRB(left, top, right, bottom);
            }
        }

        /// <summary>
        /// Drives scrollTimer_Tick during edge scrolling; the Check*Condition methods rewrite
        /// Interval from the pointer's distance past the edge before each start and on every later
        /// move.
        /// </summary>
        private readonly Timer scrollTimer = new Timer();
        private readonly Image timingImage = StockResources.GetSharedImage(StockImages.Timing_16x16);
        private readonly Image visibilityOnImage = StockResources.GetSharedImage("TimelineVisibilityOn.png");
        private readonly Image visibilityOffImage = StockResources.GetSharedImage("TimelineVisibilityOff.png");
        private readonly Image lockedOnImage = StockResources.GetSharedImage("TimelineLockedOn.png");
        private readonly Image accessibilityOnImage = StockResources.GetSharedImage("VisibleToA11yTools.png");
        private readonly Image accessibilityOffImage = StockResources.GetSharedImage("NotVisibleToA11yTools.png");

        /// <summary>
        /// lastXScrollPosition holds the vertical bar's value and lastYScrollPosition the
        /// horizontal bar's; together with lastTimeManagerAtReload they are written by
        /// CacheScrolling and read by Bind to restore both bars when the same time manager is bound
        /// again.
        /// </summary>
        int lastXScrollPosition;
        int lastYScrollPosition;

        ITimeManager lastTimeManagerAtReload;

        private ITimelineService timelineService;
        /// <summary>
        /// True from EditName until EndEdit; IgnoreSetFocus reports true while set, and OnMouseDown
        /// compares it before and after the press to skip double-click handling when that press
        /// opened the editor.
        /// </summary>
        private bool inEdit;
        /// <summary>
        /// Created on the first mouse down while null and set back to null in both branches of
        /// OnMouseUp; GetTooltip, ClearIfSelectionEmpty, GetLayerRect and DragOperation all read
        /// it.
        /// </summary>
        private TimelineDragContext dragContext;
        ReferenceCounter updateCounter;
        /// <summary>
        /// Token from the BeginUpdate override; non-null means one legacy update is open, so
        /// further BeginUpdate calls add no reference until EndUpdate releases this one.
        /// </summary>
        object legacyUpdateState;
        /// <summary>
        /// Flag set of allowed drags; IsDragTypeSupported requires every bit of the tested value,
        /// and only EndTime is tested in this class.
        /// </summary>
        public TimelineDragContext.DragOperations SupportedDragTypes { get; set; } = TimelineDragContext.DragOperations.All;

        private Timeline timeline;
        /// <summary>
        /// Read by scrollTimer_Tick; StartScrollTimer writes it only when the timer is stopped, so
        /// the direction stays fixed until the timer is stopped again.
        /// </summary>
        private ScrollDirection direction;

        /// <summary>
        /// Handlers on the context's service are attached here and detached when the table is
        /// disposed.
        /// </summary>
        public TimelineTable(Timeline timeline)
        {
            this.SupportsShowAndLockAll = true;
            this.SupportsEditingName = true;
            this.timeline = timeline;

            // Starting interval only; CheckScrollLeftCondition and its siblings overwrite it
            // before the timer is started.
            this.scrollTimer.Interval = 5;
            this.scrollTimer.Tick += this.scrollTimer_Tick;

            this.BackColor = Color.White;
            Hover = Zaldaren.Drawing.Imaging.HoverState.Dynamic;

            // These subscriptions go to the service reached through Model.TimelineContext, not to
            // the TimelineService property, so assigning another service to the property later
            // does not move them.
            Model.TimelineContext.TimelineService.TimeManagerChanging += TimelineService_TimeManagerChanging;
            Model.TimelineContext.TimelineService.TimeManagerChanged += TimelineService_TimeManagerChanged;

            AccessibleName = "Timeline";
        }

        /// <summary>
        /// Only the managed branch detaches the time-manager handlers and disposes the scroll
        /// timer, and it reaches the service through the same path the constructor used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Model.TimelineContext.TimelineService.TimeManagerChanging -= TimelineService_TimeManagerChanging;
                Model.TimelineContext.TimelineService.TimeManagerChanged -= TimelineService_TimeManagerChanged;
                scrollTimer.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Refreshes everything that depends on the current time manager: durations are renotified,
        /// each layer re-reads its context, and the painted end is recomputed with the total
        /// duration as its minimum. The repaint and the accessible-name events for all layers run
        /// even when there is no time manager.
        /// </summary>
        public void DisplayLanguageChanged()
        {
            if (TimelineService.TimeManager != null)
            {
                TimelineService.TimeManager.NotifyTotalDurationChanged();
                RefreshLayerPositions();
                SetPaintedEndTime(false, TimelineService.TimeManager.TotalDuration);
            }
            Invalidate();
            NotifyAllTimeLayerAccessibleNamesChanged();
        }

        /// <summary>
        /// Layers that are not in the collection, or a missing collection, raise nothing. The child
        /// id follows the collection order, so the third layer (index 2) is reported as child 3.
        /// </summary>
        internal void NotifyTimeLayerAccessibleNameChanged(TimeLayer layer)
        {
            if (layer == null || Layers == null)
            {
                return;
            }

            int index = Layers.IndexOf(layer);
            if (index < 0)
            {
                return;
            }

            // Client-area child indexing starts at 1.
            AccessibilityNotifyClients(AccessibleEvents.NameChange, index + 1);
        }

        /// <summary>
        /// Only TimeLayer instances are notified; other layer types in the collection are skipped
        /// by OfType.
        /// </summary>
        private void NotifyAllTimeLayerAccessibleNamesChanged()
        {
            if (Layers == null)
            {
                return;
            }

            foreach (TimeLayer layer in Layers.OfType<TimeLayer>())
            {
                NotifyTimeLayerAccessibleNameChanged(layer);
            }
        }

        /// <summary>
        /// Makes every time layer pull its position again from its context; used after a
        /// time-manager switch and a display-language change.
        /// </summary>
        private void RefreshLayerPositions()
        {
            if (Layers == null)
            {
                return;
            }

            foreach (TimeLayer layer in Layers.OfType<TimeLayer>())
            {
                layer.UpdateFromTimeLayerContext();
            }
        }

        private void TimelineService_TimeManagerChanging(object sender, TimeManagerChangedEventArgs e)
        {
        }

        /// <summary>
        /// A new time manager needs the scroll state rebound and every layer repositioned, in that
        /// order.
        /// </summary>
        private void TimelineService_TimeManagerChanged(object sender, TimeManagerChangedEventArgs e)
        {
            Bind();
            RefreshLayerPositions();
        }

        /// <summary>
        /// When the same time manager is bound again, the cached bar values are constrained to each
        /// bar's current Minimum and Maximum and restored; a saved 500 with a Maximum now at 300
        /// becomes 300. The current values are then cached in every case, and the Timeline is told
        /// the painted end time.
        /// </summary>
        public void Bind()
        {
            if (lastTimeManagerAtReload == TimelineService.TimeManager) //If we are loading the same sub slide, then reload the scroll locations.
            {
                MathEx.Constrain(ref lastXScrollPosition, Timeline.vScrollBar.Minimum, Timeline.vScrollBar.Maximum);
                Timeline.vScrollBar.Value = lastXScrollPosition;
                MathEx.Constrain(ref lastYScrollPosition, Timeline.hScrollBar.Minimum, Timeline.hScrollBar.Maximum);
                Timeline.hScrollBar.Value = lastYScrollPosition;
            }
            CacheScrolling();
            Timeline.NotifyMinTimeChanged(TimelineService.PaintedEndTime);
        }

        /// <summary>
        /// Snapshot of both bar values and the time manager they belong to, read later by Bind.
        /// </summary>
        public void CacheScrolling()
        {
            lastXScrollPosition = Timeline.vScrollBar.Value;
            lastYScrollPosition = Timeline.hScrollBar.Value;
            lastTimeManagerAtReload = TimelineService.TimeManager;
        }

        /// <summary>
        /// The old handler is detached after the equality check. Assigning the same service again
        /// therefore leaves it subscribed.
        /// </summary>
        public ITimelineService TimelineService
        {
            get { return timelineService; }
            set
            {
                if (ReferenceEquals(timelineService, value))
                    return;

                if (timelineService != null)
                    timelineService.PropertyChanged -= OnServicePropertyChanged;

                // ServiceChanged runs after the field is updated but before the new handler is
                // attached, so property changes raised while it runs do not reach this table. With
                // a null value it still runs, and any exception on the resize path is logged by
                // PanelWidthChanged rather than thrown.
                timelineService = value;
                ServiceChanged();

                if (timelineService != null)
                    timelineService.PropertyChanged += OnServicePropertyChanged;
            }
        }

        /// <summary>
        /// Resets control appearance and snapping on every service assignment; snapping to grid or
        /// objects is turned off, and AutoScroll stays false because the override ignores the
        /// value.
        /// </summary>
        private void ServiceChanged()
        {
            Dock = DockStyle.Fill;
            ShowStage = false;
            Font = new DeviceIndependentFont(MetroTheme.Fontname, 8f);
            AutoScroll = false;
            SnapObjectsToGrid = false;
            SnapObjectsToObjects = false;
            PanelWidthChanged();
        }

        /// <summary>
        /// Only the property name is passed on; the switch in HandleServicePropertyChange decides
        /// the work from that string alone.
        /// </summary>
        private void OnServicePropertyChanged(object sender, TimelinePropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;
	        HandleServicePropertyChange(propertyName);
        }

		private delegate void HandleServicePropertyChangeHandler(string action);

		/// <summary>
		/// Calls from another thread are re-posted with BeginInvoke, which returns at once, so the
		/// update runs later on the UI thread. Names not listed in the switch are ignored, and
		/// "CellSize" and "Short" share the same stage refresh.
		/// </summary>
		private void HandleServicePropertyChange(string action)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new HandleServicePropertyChangeHandler(HandleServicePropertyChange), action);
				return;
			}

			switch (action)
			{
                case "Playhead":
                    PlayheadChanged();
                    return;
                case "CellSize":
                case "Short":
                    StageChanged();
                    return;
                case "PanelWidth":
                    PanelWidthChanged();
                    return;
                case "MinTime":
                    MinTimeChanged();
                    return;
                case "Grouping":
                    ReloadGroup();
                    return;
                case "PreviewEnabled":
                    UpdatePreviewEnabled();
                    return;
                case "Reload":
                    UpdateScrollBars();
                    return;
                case "OnlyShowObjectsAtPlayhead":
                    OnlyShowObjectsAtPlayheadChanged();
                    break;
            }
        }

        /// <summary>
        /// Play and Stop follow the service's preview flag together.
        /// </summary>
        private void UpdatePreviewEnabled()
        {
            timeline.PlayButton.Enabled = TimelineService.PreviewEnabled;
            timeline.StopButton.Enabled = TimelineService.PreviewEnabled;
        }

        /// <summary>
        /// The getter returns null when the base collection is not a TimelineLayers. The setter
        /// detaches the selection and insert/remove handlers from the old collection before
        /// replacing it and attaches them to the new one, then OnZoomChanged pushes the current
        /// interval and cell width into the new layers. A value of another type is still stored in
        /// the base, but gets no handlers.
        /// </summary>
        public TimelineLayers Layers
        {
            get => base.Layers as TimelineLayers;
            set
            {
                if (!ReferenceEquals(base.Layers, value))
                {
                    if (Layers is TimelineLayers oldLayers)
                    {
                        oldLayers.SelectionChangeComplete -= layers_SelectionChangeComplete;

                        oldLayers.Inserted -= layers_Inserted;
                        oldLayers.Removed -= layers_Removed;
                    }

                    base.Layers = value;

                    if (!(Layers is TimelineLayers layers))
                        return;

                    layers.SelectionChangeComplete += layers_SelectionChangeComplete;

                    layers.Inserted += layers_Inserted;
                    layers.Removed += layers_Removed;
                    OnZoomChanged();
                }
            }
        }

        /// <summary>
        /// Removing a row changes the total row height, so heights are marked dirty before the
        /// scroll bars are recomputed.
        /// </summary>
        private void layers_Removed(object sender, ItemEventArgs<Layer> e)
        {
            MakeRowHeightDirty();
            CalcAutoScroll();
        }

        /// <summary>
        /// Same as removal: the cached row heights must be rebuilt before CalcAutoScroll reads
        /// TotalRowHeight.
        /// </summary>
        private void layers_Inserted(object sender, ItemEventArgs<Layer> e)
        {
            MakeRowHeightDirty();
            CalcAutoScroll();
        }

        /// <summary>
        /// Only a layer that ends up selected is brought into view; deselection does not scroll.
        /// </summary>
        private void layers_SelectionChangeComplete(object sender, LayerEventArgs e)
        {
            var layer = e.Layer;
            if (layer != null && layer.Selected)
                ScrollIntoView(layer);
        }

        /// <summary>
        /// The Timeline is always told the new painted end. While edge scrolling is running the
        /// stage and scroll bars are left alone, and StopScrollTimer refreshes the bars once it
        /// stops.
        /// </summary>
        private void MinTimeChanged()
        {
            Timeline.NotifyMinTimeChanged(TimelineService.PaintedEndTime);

            if (scrollTimer.Enabled)
                return;

            UpdateStage(true, true);

            UpdateScrollBars();
        }

        /// <summary>
        /// Exceptions are logged and swallowed so a failure here does not escape the
        /// property-change dispatch. Because of the null-conditional call, Timeline.PanelWidth is
        /// not evaluated when Timeline is null.
        /// </summary>
        private void PanelWidthChanged()
        {
            try
            {
                Timeline?.NotifyPanelResized(Timeline.PanelWidth);
                StageChanged();
            }
            catch (Exception ex)
            {
                Diagnostics.Loggers.Timeline.LogError(ex, "Failed to resize timeline panel: {ExceptionMessage}", ex.Message);
            }
        }

        /// <summary>
        /// Each layer is invalidated before the scroll bars and stage are rebuilt, so layers redraw
        /// against the new cell size.
        /// </summary>
        private void StageChanged()
        {
            if (Layers != null)
            {
                Layers.ForEach((item) => item.Invalidate());
            }

            UpdateScrollBars();
            UpdateStage(true, true);
        }

        /// <summary>
        /// The view follows the playhead only while playback is running; manual playhead moves
        /// leave the scroll position alone.
        /// </summary>
        private void PlayheadChanged()
        {
            UpdateStage(true, true);
            Timeline.NotifyPlayheadMoved();

            if (timeline.PlayButton.Playing) //Autotrack the playhead during playing.
            {
                ScrollToPlayhead();
            }
        }

        /// <summary>
        /// Reads always return false and writes always push false to the base, because scrolling is
        /// done through the Timeline's own bars.
        /// </summary>
        public override bool AutoScroll
        {
            get
            {
                return false;
            }
            set
            {
                base.AutoScroll = false;
            }
        }

        /// <summary>
        /// Both parameters are ignored; while the base updatingsize flag is set nothing runs,
        /// otherwise the Timeline's bars are rebuilt.
        /// </summary>
        public override void CalcAutoScroll(bool centerSelection = false, Point? scrollPos = null)
        {
            if (updatingsize) return;
            UpdateScrollBars();
        }

        /// <summary>
        /// Computed on every read from the current mouse position, in priority order: no time
        /// manager gives the default cursor; then wait cursor; then an open context menu; then the
        /// splitter strip at the panel edge in the ruler row; then the end-time indicator when
        /// EndTime drags are allowed; then the playhead handle; then, in the cell area, the
        /// selection edges or, without a selection, the playhead line; finally the base cursor with
        /// Cross shown as SizeWE.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                if (TimelineService.TimeManager == null)
                    return Cursors.Default;

                if (Application.UseWaitCursor)
                    return Cursors.WaitCursor;
                if (showingcontextmenu)
                    return Cursors.Default;
                Point p = PointToClient(Cursor.Position);

                // Splitter strip: with PanelWidth 200 and RulerHeight 30 it covers x 195 to 199
                // and y 0 to 28.
                Rectangle r = new Rectangle(TimelineService.PanelWidth - 5, 0, 5, TimelineService.RulerHeight - 1);
                if (r.Contains(p.X, p.Y))
                    return Cursors.VSplit;

                if (IsMouseOverMinTimeIndicator(p) && IsDragTypeSupported(TimelineDragContext.DragOperations.EndTime))
                {
                    return Cursors.VSplit;
                }

                if (PlayheadBounds.Contains(p))
                {
                    return Cursors.SizeWE;
                }
                
                if (p.X > TimelineService.PanelWidth && p.Y > TimelineService.RulerHeight)
                {
                    //Inside the timelinetable.
                    if(TimelineService.TimeManager.HasSelection)
                    {
                        // Both edges are placed exactly like the playhead: panel width plus the
                        // time's pixel plus the horizontal scroll offset.
                        var selectionStartXPosition = TimelineService.PanelWidth + TimelineService.TimeToPixel(TimelineService.TimeManager.SelectionStart) + TimeLayerScrollOffset.X;
                        var selectionEndXPosition = TimelineService.PanelWidth + TimelineService.TimeToPixel(TimelineService.TimeManager.SelectionEnd) + TimeLayerScrollOffset.X;
                        if (TimelineDragContext.IsOverLine(p.X, selectionStartXPosition) || TimelineDragContext.IsOverLine(p.X, selectionEndXPosition))
                        {
                            return Cursors.SizeWE;
                        }
                    }
                    else if(TimelineDragContext.IsOverPlayheadLine(this, p.X))
                    {
                        return Cursors.SizeWE;
                    }
                }

                var c = base.Cursor;

                if (c == Cursors.Cross)
                    return Cursors.SizeWE;

                return c;
            }
            set { base.Cursor = value; }
        }

        /// <summary>
        /// Rubber-band selection is disabled; OnPaintRubberBand is empty as well.
        /// </summary>
        protected override bool CanShowBand(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Moves keyboard focus between rows through the focused layer's keyboard operations,
        /// starting at the first layer when none has focus. It always returns false, including for
        /// an empty collection.
        /// </summary>
        protected override bool SelectNext(bool backwards, bool clearAll)
        {
            var layers = Layers.AsReadOnly();
            if (layers.Count == 0)
            {
                return false;
            }

            var lastSelectedLayer = (TimeLayer) (Layers.FocusedLayer ?? layers[0]);
            if (lastSelectedLayer != null)
            {
                if (backwards)
                {
                    lastSelectedLayer.KeyboardOperations.Up(false, false);
                }
                else
                {
                    lastSelectedLayer.KeyboardOperations.Down(false, false);
                }
            }
            

            return false;
        }

        /// <summary>
        /// Layers are sorted for the move direction, and the selected flags are captured before any
        /// layer moves, so the set that moves is the selection as it stood at the start. Each
        /// selected layer gets a limit of total duration plus one interval (10000 + 250 = 10250); a
        /// vertical move stops after the first selected layer.
        /// </summary>
        protected override void MoveSelection(MoveDirection move, bool fine, bool size)
        {
            using (BeginVisualUpdate(Resources.TimelineMoveSelection))
            {
                ArrayList arrayList = new ArrayList(Layers.ToArray());
                arrayList.Sort(new TimeLayerComparer(move));
                Layer[] layerArray = (Layer[])arrayList.ToArray(typeof(Layer));
                bool[] flagArray = new bool[layerArray.Length];

                // If we move by an amount that changes the positions of the layers, we want them to start over in their current
                // positions so that movement amounts are consistent between each layer.
                var updater = move != MoveDirection.Up && move != MoveDirection.Down
                    ? TimelineService.TimeManager.BeginTimingUpdate(Resources.MoveSelection, true)
                    : null;

                try
                {
                    for (int i = 0; i < layerArray.Length; i++)
                    {
                        if (layerArray[i] is TimeLayer layer)
                        {
                            flagArray[i] = layer.Selected;
                        }
                    }

                    for (int j = 0; j < layerArray.Length; j++)
                    {
                        if (layerArray[j] is TimeLayer layer)
                        {
                            if (flagArray[j])
                            {
                                layer.MoveSelection(move, fine, size, TimelineService.TimeManager.TotalDuration + TimelineService.Interval);
                                // Stop calculation if a vertical move has been processed
                                if (move == MoveDirection.Up || move == MoveDirection.Down)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (updater != null)
                    {
                        TimelineService.TimeManager.EndTimingUpdate(updater);
                    }
                }

                Loggers.Timeline.LogInformation("MoveSelection");
            }
        }

        /// <summary>
        /// Content offset as the negated bar values; a horizontal bar at 120 and a vertical bar at
        /// 40 give (-120, -40). TimeLayerScrollOffset and the painting code add this to content
        /// coordinates.
        /// </summary>
        public override Point ScrollPosition
        {
            get
            {
                return new Point(-Timeline.hScrollBar.Value, -Timeline.vScrollBar.Value);
            }
        }

        /// <summary>
        /// Returns Empty while the service cannot raise events. Otherwise the base rectangle is
        /// widened so it reaches at least 500 ms past LayerRectMinTime; with PanelWidth 200 and a
        /// TimeToPixel(10500) of 1050 the width is at least 1250.
        /// </summary>
        public override RectangleF GetLayerRect()
        {
            if (!TimelineService.CanRaiseEvents)
            {
                return RectangleF.Empty;
            }

            RectangleF r = base.GetLayerRect();
            int minTime = TimelineService.LayerRectMinTime;
            if (dragContext?.DragOperation == TimelineDragContext.DragOperations.EndTime)
            {
                minTime = TimelineService.LayerRectMinTime;
            }
            else
            {
                TimelineService.LayerRectMinTime = minTime;
            }

            r.Width = (int)Math.Max(r.Width, TimelineService.PanelWidth + TimelineService.TimeToPixel(minTime + 500));
            return r;
        }

        /// <summary>
        /// A resize changes the visible page sizes, so both bars are rebuilt after the base handles
        /// the resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        /// <summary>
        /// Control and Shift are stripped so the switch sees bare key codes; Alt is not stripped,
        /// so any Alt combination falls to the default branch after stopping playback. Example:
        /// Ctrl+Shift+Left gives ctrl and shift true and key Left.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            Keys key = keyData;
            bool ctrl = (key & Keys.Control) != 0;
            key &= ~Keys.Control;

            bool shift = (key & Keys.Shift) != 0;
            key &= ~Keys.Shift;

            if ((key & Keys.Alt) > 0)
            {
                // stop animation
                if (timeline.PlayButton.Playing)
                    timeline.StopPlayback();
            }

            switch (key)
            {
                case Keys.Left:
                    // Step is one interval. Ctrl steps four intervals.
                    var cellValue = -TimelineService.Interval;
                    var handledLeft = ProcessArrowKey(ctrl, keyData, shift, cellValue, -TimelineService.Interval * 4);
                    // Row heights are marked dirty and the bars rebuilt after every Left or Right
                    // press, whether or not ProcessArrowKey handled it.
                    MakeRowHeightDirty();
                    UpdateScrollBars();
                    return handledLeft;

                case Keys.Right:
                    var cellValue2 = TimelineService.Interval;
                    var handledRight = ProcessArrowKey(ctrl, keyData, shift, cellValue2, TimelineService.Interval * 4);
                    MakeRowHeightDirty();
                    UpdateScrollBars();
                    return handledRight;

                // Whole items are deleted only when the Timeline allows it, while partly selected
                // contexts are removed whenever there are any, all inside one timing update that
                // also clears the selection. The key counts as handled even when nothing was
                // deleted.
                case Keys.Back:
                case Keys.Delete:
                    GetContextsAndItemsToDelete(out var contextsToDelete, out var itemsToDelete, out _);
                    var canDeleteItems = timeline.CanPerformDelete(itemsToDelete);
                    if (canDeleteItems || contextsToDelete.Count > 0)
                    {
                        // Delete any cues that are selected.
                        var updater = CreateTimingUpdateForDelete();
                        try
                        {
                            DeleteTimeLayerContexts(contextsToDelete);
                            if (canDeleteItems)
                            {
                                DeleteItems(itemsToDelete);
                            }
                            Layers.ClearSelection(TimeSelectionReason.Clear);
                        }
                        finally
                        {
                            // The delete update is ended even when a removal throws; a null
                            // updater from a subclass means no update to end.
                            if (updater != null)
                            {
                                TimelineService.TimeManager.EndTimingUpdate(updater);
                            }
                        }
                    }

                    return true;

                // Ctrl+0 fits the whole timeline; a plain 0 returns false without going to the
                // base handler.
                case Keys.D0:
                    if (ctrl)
                    {
                        ZoomToFit();
                        Invalidate();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// Subclasses may return null to run the delete without a timing update; the caller only
        /// ends a non-null updater.
        /// </summary>
        protected virtual object CreateTimingUpdateForDelete()
        {
            return TimelineService.TimeManager.BeginTimingUpdate(Resources.TimelineDeleteSelection, true);
        }

        /// <summary>
        /// Deletes the given items from the timeline.
        /// </summary>
        private static void DeleteItems(IEnumerable<ITime> itemsToDelete)
        {
            foreach (var item in itemsToDelete)
            {
                item.Delete();
            }
        }

        /// <summary>
        /// Each context is removed from its own Time's collection; the result is true when the list
        /// is non-empty, and the caller ignores it.
        /// </summary>
        private static bool DeleteTimeLayerContexts(List<ITimeLayerContext> contextsToDelete)
        {
            var changes = false;
            foreach (var context in contextsToDelete)
            {
                context.Time.TimeLayerContexts.Remove(context);
                changes = true;
            }
            return changes;
        }

        /// <summary>
        /// For each selected layer, the selected contexts of its Time are gathered (skipping ones
        /// already listed). When every context of that Time is selected, the whole Time is queued;
        /// otherwise only those contexts are. Example: 3 of 3 selected deletes the item, 2 of 3
        /// deletes two contexts; a Time with no contexts matches 0 == 0 and is queued whole.
        /// newSelectIndex ends as the Index minus one of the topmost queued entry, recomputed after
        /// each layer.
        /// </summary>
        private void GetContextsAndItemsToDelete(out List<ITimeLayerContext> contextsToDelete, out List<ITime> itemsToDelete, out int newSelectIndex)
        {
            newSelectIndex = -1;
            contextsToDelete = new List<ITimeLayerContext>();
            var contextsInLayer = new List<ITimeLayerContext>();
            itemsToDelete = new List<ITime>();
            //Gets all the cues/shape ranges which are selected.
            foreach (Layer ilayer in Layers.SelectedLayers)
            {
                var layer = (TimeLayer) ilayer;
                //Get the items for the selected layer.
                var progressCheckObject = layer.Time;
                //Get the layers for the selected layer
                contextsInLayer.Clear(); //A chance to clear the initial contexts to check.
                var currentAlltimeLayerContexts = progressCheckObject.TimeLayerContexts.AsReadOnly();
                for (var i = currentAlltimeLayerContexts.Count - 1; i >= 0; i--)
                {
                    var timeLayerContext = currentAlltimeLayerContexts[i];
                    //added the guard for time ranges that selected an object that is located at half cell width intervals
                    if (timeLayerContext.Selected && !contextsToDelete.Contains(timeLayerContext))
                    {
                        contextsInLayer.Add(timeLayerContext);
                    }
                }

                if (contextsInLayer.Count == currentAlltimeLayerContexts.Count)
                {
                    itemsToDelete.Add(progressCheckObject);
                }
                else
                {
                    contextsToDelete.AddRange(contextsInLayer);
                }

                ITime contextWithTop = null;
                if (contextsToDelete.Count > 0)
                {
                    // Both lists are sorted in place by Top on every pass, so the first entry is
                    // always the topmost one queued so far.
                    contextsToDelete.Sort((item1, item2) => item1.Time.Top.CompareTo(item2.Time.Top));
                    contextWithTop = contextsToDelete[0].Time;
                }

                ITime itemWithTop = null;
                if (itemsToDelete.Count > 0)
                {
                    itemsToDelete.Sort((item1, item2) => item1.Top.CompareTo(item2.Top));
                    itemWithTop = itemsToDelete[0];
                }

                var sortingItems = new List<ITime>();
                if (itemWithTop != null)
                {
                    sortingItems.Add(itemWithTop);
                }

                if (contextWithTop != null)
                {
                    sortingItems.Add(contextWithTop);
                }

                sortingItems.Sort((item1, item2) => item1.Top.CompareTo(item2.Top));
                if (sortingItems.Count > 0)
                {
                    var item = sortingItems[0];
                    newSelectIndex = item.Index - 1;
                }
            }
        }

        /// <summary>
        /// Three modes. Ctrl+Shift moves the playhead by one small step whatever is selected. With
        /// no selected layers, the playhead moves by the small or, with Ctrl, the large step, and a
        /// time selection edge within 100 ms of the old playhead moves with it, the start checked
        /// first. Example: start 2000, playhead 2050, step 250 moves both to 2300. Otherwise the
        /// base handler moves the layers. Only the first two modes return true.
        /// </summary>
        private bool ProcessArrowKey(bool ctrl, Keys keyData, bool shift, int smallInterval, int largeInterval)
        {
            if (ctrl && shift)
            {
                TimelineService.CurrentTime += smallInterval;
                ScrollToPlayhead();
            }
            else if (SelectedLayers.Count == 0)
            {
                var lastCurrentTime = TimelineService.CurrentTime;
                var timeInterval = lastCurrentTime;
                timeInterval += (ctrl ? largeInterval : smallInterval);
                if (TimelineService.TimeManager.HasSelection)
                {
                    //adjust the start of the selection
                    if (Math.Abs(lastCurrentTime - TimelineService.TimeManager.SelectionStart) < 100)
                    {
                        TimelineService.TimeManager.SelectionStart = timeInterval;
                    }
                        //adjust the end of the selection
                    else if (Math.Abs(lastCurrentTime - TimelineService.TimeManager.SelectionEnd) < 100)
                    {
                        TimelineService.TimeManager.SelectionEnd = timeInterval;
                    }
                }

                TimelineService.CurrentTime = timeInterval;
                ScrollToPlayhead();
            }
            else
            {
                return base.ProcessDialogKey(keyData);
            }

            return true;
        }

        /// <summary>
        /// Space release completes the spacebar handling that starts in OnKeyDown; Shift press and
        /// release both trigger a redraw.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            switch (e.KeyCode)
            {
                case Keys.Space:
                    timeline.HandleSpacebarKeyUp();
                    break;
                case Keys.ShiftKey:
                    Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Most cases return without calling the base handler. Left and Right move the playhead
        /// only when no layer is selected, using the same one- or four-interval steps as
        /// ProcessArrowKey, and pass to the base otherwise.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                    Invalidate();
                    return;

                case Keys.Alt:
                    {
                        timeline.StopPlayback();
                        return;
                    }

                // Runs on C with any modifiers, since e.Control is not checked here.
                case Keys.C:
                    {
                        AddTimelineCuePoint();
                        return;
                    }

                // The menu opens at the current mouse position; fromMenuKey keeps
                // TimelineService.IgnoreMouse untouched.
                case Keys.Apps:
                    {
                        //shows the context menu
                        ShowContextMenu(PointToClient(System.Windows.Forms.Cursor.Position), true);
                        return;
                    }

                case Keys.F2: //edit the hotspot name.
                    {
                        EditName();
                        e.Handled = true;
                        return;
                    }

                case Keys.Space:
                    {
                        timeline.HandleSpacebarKeyDown();
                        e.Handled = true;
                        return;
                    }

                // Ctrl+Home scrolls to the first row; plain Home moves the playhead to time 0 and
                // scrolls it into view.
                case Keys.Home: //returns current time to the start of timeline   
                    {
                        if (e.Control)
                        {
                            ScrollToTop();
                        }
                        else
                        {
                            TimelineService.CurrentTime = 0;
                            ScrollToPlayhead();
                        }

                        e.Handled = true;
                        return;
                    }

                // Ctrl+End scrolls to the last row; plain End puts the playhead at the total
                // duration.
                case Keys.End: //returns current time to the end of timeline
                    {
                        if (e.Control)
                        {
                            ScrollToBottom();
                        }
                        else
                        {
                            TimelineService.CurrentTime = TimelineService.TimeManager.TotalDuration;
                            ScrollToPlayhead();
                        }

                        e.Handled = true;
                        break;
                    }

                // Keypad and main-keyboard plus both zoom in, and the two minus keys zoom out.
                case Keys.Add:
                case Keys.Oemplus: //+ adds time to timeline
                    {
                        ZoomIn();
                        Invalidate();
                        e.Handled = true;
                        break;
                    }

                case Keys.Subtract:
                case Keys.OemMinus: // - substracts time from timeline
                    {
                        ZoomOut();
                        Invalidate();
                        e.Handled = true;
                        break;
                    }

                case Keys.Oem5: //\ Show All Cues 
                    {
                        ZoomToFit();
                        Invalidate();
                        e.Handled = true;
                        break;
                    }

                case Keys.Left:
                    {
                        if (SelectedLayers.Count == 0)
                        {
                            if (e.Control)
                            {
                                TimelineService.CurrentTime -= TimelineService.Interval * 4;
                            }
                            else
                            {
                                TimelineService.CurrentTime -= TimelineService.Interval;
                            }
                            ScrollToPlayhead();
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            base.OnKeyDown(e);
                        }
                        break;
                    }

                case Keys.Right:
                    {
                        if (SelectedLayers.Count == 0)
                        {
                            if (e.Control)
                            {
                                TimelineService.CurrentTime += TimelineService.Interval * 4;
                            }
                            else
                            {
                                TimelineService.CurrentTime += TimelineService.Interval;
                            }
                            ScrollToPlayhead();
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            base.OnKeyDown(e);
                        }
                        break;
                    }

                default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        /// <summary>
        /// Edits the focused row's Time, and only when the focused layer is a TimeLayer.
        /// </summary>
        public void EditName()
        {
            if (Layers != null && Layers.FocusedLayer is TimeLayer)
            {
                EditName(((TimeLayer) Layers.FocusedLayer).Time);
            }
        }

        /// <summary>
        /// Nothing is added when a cue point already sits at exactly the current time. Otherwise a
        /// cue with the next id, named from the CuePointX format, is added and the list is sorted
        /// by PaintTime, all inside one timing update ended in finally, so list order always
        /// follows time.
        /// </summary>
        public void AddTimelineCuePoint()
        {
            var duplicateCuePoint = false;
            foreach (var tCuePoint in TimelineService.TimeManager.TimelineCuePoints)
            {
                if (tCuePoint.PaintTime == TimelineService.CurrentTime)
                {
                    duplicateCuePoint = true;
                    break;
                }
            }

            if (!duplicateCuePoint)
            {
                var updater = TimelineService.TimeManager.BeginTimingUpdate(Resources.AddCuePoint, true);
                try
                {
                    var id = TimelineService.TimeManager.TimelineCuePoints.GetNextId();
                    TimelineService.TimeManager.TimelineCuePoints.Add(TimelineService.TimeManager.TimelineCuePoints.CreateTimelineCuePoint(TimelineService.CurrentTime, id, string.Format(Resources.CuePointX, id)));
                    TimelineService.TimeManager.TimelineCuePoints.Sort((item1, item2) => item1.PaintTime.CompareTo(item2.PaintTime));
                }
                finally
                {
                    if (updater != null)
                    {
                        TimelineService.TimeManager.EndTimingUpdate(updater, true, false);
                    }
                }

                Invalidate();
            }
        }
        
        /// <summary>
        /// Chooses an interval type and cell width that fit duration into the width right of the
        /// panel (client 1200 and panel 200 leave 1000 pixels), applies them to all layers, then
        /// scrolls so the pixel range from startTime to startTime + duration is visible.
        /// </summary>
        public void ZoomOnTime(int startTime, int duration)
        {
            var right = ClientRectangle.Width - TimelineService.PanelWidth;

            TimelineIntervalCalculator.CalcIntervalSizeAndType(duration, right, out int idealCellWidth, out TimelineIntervalType itype);
            TimelineService.IntervalType = itype;

            TimelineService.CellWidth = idealCellWidth;

            OnZoomChanged();

            ScrollTo(new Rectangle(TimelineService.TimeToPixel(startTime), 0, TimelineService.TimeToPixel(duration), 0));

            InvalidateScrollBars();
        }

        /// <summary>
        /// The service fits the timeline into the width right of the panel; the new interval and
        /// cell width are pushed to every layer before the scroll bars are refreshed.
        /// </summary>
        private void ZoomToFit()
        {
            TimelineService.ZoomToFit(ClientRectangle.Width - TimelineService.PanelWidth);
            foreach (var layer in Layers)
            {
                ((TimeLayer)layer).OnZoomChanged(TimelineService.Interval, TimelineService.CellWidth);
            }

            OnZoomChanged();

            InvalidateScrollBars();
        }

        /// <summary>
        /// After zooming, every layer takes the new interval and cell width, the view re-centres on
        /// the playhead and the Timeline is notified. ZoomOut follows the same steps.
        /// </summary>
        private void ZoomIn()
        {
            TimelineService.ZoomIn();
            foreach (var layer in Layers)
            {
                ((TimeLayer) layer).OnZoomChanged(TimelineService.Interval, TimelineService.CellWidth);
            }

            Invalidate();
            ScrollToPlayhead();
            timeline.NotifyTimelineZoomChanged();
        }

        private void ZoomOut()
        {
            TimelineService.ZoomOut();
            foreach (var layer in Layers)
            {
                ((TimeLayer) layer).OnZoomChanged(TimelineService.Interval, TimelineService.CellWidth);
            }

            Invalidate();
            ScrollToPlayhead();
            timeline.NotifyTimelineZoomChanged();
        }

        /// <summary>
        /// Counts ancestors up to the time manager, which is not counted; a parent that is not an
        /// ITime ends the walk. Example: a shape inside a group inside a group gives 2, and a
        /// top-level item gives 0.
        /// </summary>
        private int GetTreeIndentLevelCount(ITime time)
        {
            var nodeLevel = 0;
            var treeParent = time.TimeParent;
            while (treeParent != null && treeParent != TimelineService.TimeManager) //don't count the top-level container as a node.
            {
                nodeLevel++;
                treeParent = (treeParent as ITime)?.TimeParent;
            }

            return nodeLevel;
        }

        /// <summary>
        /// Example: nesting level 2 gives 36 pixels, or 4 + 36 = 40 when the time manager is a
        /// sub-slide model.
        /// </summary>
        internal int GetGroupIndentXOffset(ITime time)
        {
            var nodeCount = GetTreeIndentLevelCount(time);
            var xOffset = TimelineService.TimeManager is ISubSlideModel ? BaseLayerObjectIndent : 0;
            return xOffset + (nodeCount * GroupIndentMultiplier);
        }

        private static int GetLayerNameLabelLeadingOffset(ITime child)
        {
            return child.HasChildren ? 155 : BaselineLayerNameLabelXOffset;
        }

        /// <summary>
        /// While the name editor is open the base focus handling is skipped, so a click cannot pull
        /// focus away from the text box.
        /// </summary>
        protected override bool IgnoreSetFocus
        {
            get
            {
                if (inEdit) return true;
                return base.IgnoreSetFocus;
            }
        }
        public bool SupportsEditingName { get; protected set; }

        /// <summary>
        /// Does nothing when name editing is off. Otherwise the parent Timeline's text box is
        /// placed over the name label, vertically centred on the row: a row at top 50 and height 30
        /// with a 13-pixel font gives y = 50 + 15 - 6 = 59, since Math.Round(6.5) rounds to even,
        /// and height 30 - 12 = 18. The label offset 137 with PanelWidth 300 gives width 300 - 137
        /// - 3 = 160. Tag keeps the Time for EndEdit.
        /// </summary>
        internal void EditName(ITime time)
        {
            if (!SupportsEditingName)
            {
                return;
            }

            inEdit = true;
            var font = new DeviceIndependentFont(MetroTheme.Fontname, 8f);
            var textBox = ((Timeline) Parent).textBox;
            var rect = GetRowRectForItem(time);
            var leadingOffset = GetLayerNameLabelLeadingOffset(time) + GetGroupIndentXOffset(time);
            textBox.SetBounds(
                leadingOffset,
                rect.Top + (int) Math.Round(rect.Height/2f) - (int) Math.Round(font.Height/2f),
                TimelineService.PanelWidth - leadingOffset - RightMargin, rect.Height + -12, BoundsSpecified.Width | BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Height);
            textBox.Tag = time;
            textBox.Text = time.TypeName;
            textBox.Font = font;
            textBox.Show();
            textBox.BringToFront();
            textBox.Focus();
            textBox.SelectAll();
        }

        /// <summary>
        /// Panel-width row rectangle in control coordinates: item.Top shifted down by the header
        /// height and by the vertical scroll offset, one pixel shorter than the item. Example:
        /// header 60, Top 90 and scroll offset -40 give y 110.
        /// </summary>
        private Rectangle GetRowRectForItem(ITime item)
        {
            Point scroll = new Point(0, TimelineService.HeaderHeight + TimeLayerScrollOffset.Y);
            int height = item.Height - 1;

            Rectangle rect = new Rectangle(0, 0, TimelineService.PanelWidth, height);
            rect.Offset(scroll.X, item.Top + scroll.Y);

            return rect;
        }

        /// <summary>
        /// An empty text leaves the name unchanged, but the finally block still hides the box and
        /// clears inEdit. A new name is written to TypeName, and every TimeLayer of that Time
        /// raises an accessible-name change.
        /// </summary>
        public void EndEdit()
        {
            try
            {
                if (string.IsNullOrEmpty(Timeline.textBox.Text)) return;
                ITime t = Timeline.textBox.Tag as ITime;
                if (t != null)
                {
                    t.TypeName = Timeline.textBox.Text;
                    if(t.HasTimeLayerContext)
                    {
                        foreach (var tl in t.TimeLayerContexts.Layers.OfType<TimeLayer>())
                        {
                            tl.NotifyAccessibleNameChanged();
                        }
                    }
                }
            }
            finally
            {
                Timeline.textBox.Hide();
                inEdit = false;
            }
        }

        /// <summary>
        /// Example: with SupportedDragTypes set to All, EndTime passes; with a set lacking the
        /// EndTime bit, the masked value differs and it fails.
        /// </summary>
        private bool IsDragTypeSupported(TimelineDragContext.DragOperations dragType)
        {
            return (SupportedDragTypes & dragType) == dragType;
        }

        /// <summary>
        /// The end-time indicator is a band 3 pixels either side of the painted-end pixel; the
        /// playhead handle takes precedence, so a handle over the end line is reported as playhead.
        /// </summary>
        private bool IsMouseOverMinTimeIndicator(Point mouseLocation)
        {
            if (TimelineService.TimeManager == null)
            {
                return false;
            }
            if (PlayheadBounds.Contains(mouseLocation))
            {
                return false;
            }

            var xPixel = TimelineService.PanelWidth + TimelineService.TimeToPixel(TimelineService.PaintedEndTime) +
                         ScrollPosition.X;
            return mouseLocation.X >= xPixel - 3 && mouseLocation.X <= xPixel + 3;
        }

        /// <summary>
        /// Clearing an empty selection is allowed only when no drag is in progress.
        /// </summary>
        protected override bool ClearIfSelectionEmpty =>
            dragContext == null || dragContext.DragOperation == TimelineDragContext.DragOperations.None;

        /// <summary>
        /// Stops playback, takes focus and replays a two-click left press at the current cursor
        /// position through the layer collection; when that hit lands on a TimeLayer, the layer
        /// handles the double click.
        /// </summary>
        private void DoubleClickLayer()
        {
            timeline.NotifyPlaybackChanged(false);
            Focus();
            var mouseEventArgs = new MouseEventArgs(MouseButtons.Left, 2, System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y, 0);
            if (Layers.OnMouseDown(TransformMouseEvent(mouseEventArgs)) is TimeLayer layer)
            {
                layer.OnDoubleClick(System.Windows.Forms.Cursor.Position);
            }
        }

        public TimelineDragContext.DragOperations DragOperation => dragContext?.DragOperation ?? TimelineDragContext.DragOperations.None;

        /// <summary>
        /// Order matters: an open name editor is committed first, the base selection runs only
        /// outside the ruler with no time selection and away from the playhead line, and
        /// header-icon clicks return before a drag context is created. The drag context is created
        /// only when none exists, and its clicked row is selected. A double click to the right of
        /// the panel replays as a layer double click unless this press opened the editor.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            bool ShouldCallBase()
            {
                return !TimelineService.TimeManager.HasSelection && !TimelineDragContext.IsOverPlayheadLine(this, e.X) && e.Y > TimelineService.RulerHeight;
            }

            bool wasInEdit = inEdit;

            if (!Focused)
            {
                InvokeGotFocus(this, e);
            }

            if (TimelineService.TimeManager == null)
            {
                return;
            }

            // Committing the open edit before any hit testing keeps a click elsewhere from leaving
            // a stale name in the text box.
            if (timeline.textBox.Visible)
            {
                EndEdit();
            }

            if (ShouldCallBase())
            {
                base.OnMouseDown(e);
            }
            else if (!IgnoreSetFocus)
            {
                Focus();
            }

            if (e.Button == MouseButtons.Left)
            {
                Layers.BuildDragCache();
            }
            
            if (VisibilityHeaderIconRectangle.Contains(e.Location))
            {
                OnVisibilityHeaderIconClick();
                return;
            }

            if (LockHeaderIconRectangle.Contains(e.Location))
            {
                OnLockHeaderIconClick();
                return;
            }

            if (AccessibilityHeaderIconRectangle.Contains(e.Location))
            {
                OnAccessibilityHeaderIconClick();
                return;
            }

            if (dragContext == null)
            {
                dragContext = CreateTimelineDragContext(e);
                dragContext.ProcessMouseDown();
            }

            if ((dragContext != null) && (dragContext.ClickedRow != null))
            {
                dragContext.ClickedRow.Select(TimeSelectionReason.MouseDown);
            }

            // Clicks inside the panel reset every layer's drag edge, so no resize handle stays
            // active.
            if (GetPanelRect().Contains(e.Location))
            {
                RemoveDragEdges();
            }
            // Example: wasInEdit false and inEdit true after the base call means this press
            // started an edit, so the double-click replay is skipped.
            if (!(!wasInEdit && inEdit) && e != null && e.Button == MouseButtons.Left && e.Clicks == 2)
            {
                if (e.X > GetPanelRect().Width)
                {
                    DoubleClickLayer();
                }
            }

            SetState(1, true);
            Invalidate(true);
        }

        private void RemoveDragEdges()
        {
            foreach (var layer in Layers)
            {
                layer.DragEdge = DragEdge.None;
            }
        }

        /// <summary>
        /// Toggles visibility of all items except background shapes.
        /// </summary>
        private void OnVisibilityHeaderIconClick()
        {
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            new ShowHideAll(TimelineService.TimeManager, time => !IsBackgroundShape(time)).Toggle();
        }
        
        /// <summary>
        /// Locks every eligible item when any of them is unlocked, otherwise unlocks them all, as
        /// one undo group. Example: three lockable items with one unlocked all end locked; if all
        /// three were locked, all end unlocked.
        /// </summary>
        private void OnLockHeaderIconClick()
        {
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            var children = TimelineService.TimeManager.GetChildrenAsITime();
            var anyAreUnlocked = children.Any(child => child.CanLock && !child.Locked && !IsBackgroundShape(child));
            using (TimelineService.TimeManager.UndoManager.BeginUndoGrouping(Resources.LockChange))
            {
                foreach (var child in children)
                {
                    if (child.CanLock && !IsBackgroundShape(child))
                    {
                        child.Locked = anyAreUnlocked;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the lock header: any eligible item hidden from accessibility tools makes
        /// all eligible items visible, otherwise all are hidden, in one undo group. The eligible
        /// count is then sent to analytics as the header source.
        /// </summary>
        private void OnAccessibilityHeaderIconClick()
        {
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            var children = TimelineService.TimeManager.GetChildrenAsITime();
            var anyAreHidden = children.Any(child => CanSetVisibleToAccessibilityTools(child) && child.VisibleToAccessibilityTools == false);
            var targetItems = children.Where(CanSetVisibleToAccessibilityTools).ToList();
            using (TimelineService.TimeManager.UndoManager.BeginUndoGrouping(Resources.VisibleToAccessibilityToolsChange))
            {
                foreach (var child in targetItems)
                {
                    child.VisibleToAccessibilityTools = anyAreHidden;
                }
            }

            TrackAccVisibilityTimelineToggle(targetItems.Count, "header");
        }

        /// <summary>
        /// Resolves the analytics service from the Autofac container on every call; Resolve throws
        /// when no registration exists.
        /// </summary>
        internal static void TrackAccVisibilityTimelineToggle(int targetCount, string source)
        {
            var analytics = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ILegacyAnalytics>();
            var parameters = new Dictionary<string, object>()
            {
                { "acc-visibility-timeline-toggle-target-count", targetCount },
                { "acc-visibility-timeline-toggle-source", source }
            };
            analytics.Track("Acc Visibility Timeline Toggle", parameters);
        }

        /// <summary>
        /// Initialize runs before the context is returned; OnMouseDown then calls ProcessMouseDown
        /// on it.
        /// </summary>
        protected virtual TimelineDragContext CreateTimelineDragContext(MouseEventArgs e)
        {
            var timelineDragContext = new TimelineDragContext(this, e);
            timelineDragContext.Initialize();
            return timelineDragContext;
        }

        /// <summary>
        /// Converts a control point to row space by removing the header height and scroll offsets.
        /// Example: y 150, header 60 and vertical offset -40 give 130; x 300 with horizontal offset
        /// -120 gives 420.
        /// </summary>
        public Point GetScrollAdjustedMousePosition(int x, int y)
        {
            int y2 = y - TimelineService.HeaderHeight - TimeLayerScrollOffset.Y;
            return new Point(x - TimeLayerScrollOffset.X, y2);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            ToolTipText = "";
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Empty while a panel toggle is being dragged; the base tooltip while any other drag runs
        /// or there is no time manager. Otherwise the end-time indicator, then the playhead handle,
        /// then the header icons (when enabled) replace it, and inside the rows of the panel the
        /// text is cleared and chosen from the eye, lock or accessibility column under the pointer.
        /// The X bound of PanelWidth - 4 keeps the panel's border out of the row area.
        /// </summary>
        protected override string GetTooltip(Layer layer, MouseEventArgs e)
        {
            var layerTooltip = base.GetTooltip(layer, e);
            if (dragContext != null && e.Button == MouseButtons.Left && TimelineDragContext.IsPanelToggleOperation(dragContext.DragOperation))
            {
                //While we are dragging panel toggles, we don't want to show any tooltips.
                return string.Empty;
            }
            //What are the tooltips for the layered imaged cells.
            if (TimelineService.TimeManager == null || (dragContext != null && dragContext.DragOperation != TimelineDragContext.DragOperations.None))
            {
                return layerTooltip;
            }

            var tooltipText = layerTooltip;

            if (IsMouseOverMinTimeIndicator(e.Location) && IsDragTypeSupported(TimelineDragContext.DragOperations.EndTime))
            {
                tooltipText = Resources.TimelineDragToExtend;
            }
            else if (PlayheadBounds.Contains(e.Location))
            {
                tooltipText = Resources.TimelineDragPlayheadForSelection;
            }

            if(SupportsShowAndLockAll)
            {
                if (VisibilityHeaderIconRectangle.Contains(e.Location))
                {
                    tooltipText = Resources.ShowHideAll;
                }
                else if (LockHeaderIconRectangle.Contains(e.Location))
                {
                    tooltipText = Resources.LockUnlockAll;
                }
                else if (AccessibilityHeaderIconRectangle.Contains(e.Location))
                {
                    tooltipText = Resources.VisibleHiddenFromAccessibilityToolsAll;
                }
            }

            //Check to see if we are in the proper bounds of the panel, but not over the border.
            if (e.Y > TimelineService.HeaderHeight && e.Y - TimelineService.HeaderHeight < TimelineService.TimeManager.TotalRowHeight && e.X < TimelineService.PanelWidth - 4)
            {
                tooltipText = string.Empty;
                var timelineChildren = TimelineService.TimeManager.GetChildrenAtPosition(GetScrollAdjustedMousePosition(e.X, e.Y).Y);
                // No row under the pointer, or the base-layer controller row, gives no tooltip at
                // all.
                if (timelineChildren.Count == 0 || IsTimeManagerController(timelineChildren[0]))
                {
                    return string.Empty;
                }

                var timeClickedOnInPanel = timelineChildren[0];
                if (HitTestTimelinePanelVisibilityToggle(e.X, timeClickedOnInPanel))
                {
                    tooltipText = timeClickedOnInPanel.Hidden ? Resources.HideFromSlide : Resources.ShowOnSlide;
                }
                else if (HitTestTimelinePanelLockToggle(e.X, timeClickedOnInPanel))
                {
                    tooltipText = Resources.LockUnlock;
                }
                else if (HitTestTimelinePanelAccessibilityToolsToggle(e.X, timeClickedOnInPanel))
                {
                    tooltipText = timeClickedOnInPanel.VisibleToAccessibilityTools
                        ? Resources.VisibleToAccessibilityTools
                        : Resources.HiddenFromAccessibilityTools;
                }
            }

            return tooltipText;
        }

        /// <summary>
        /// IgnoreMouse is a one-shot flag set when a context menu opens from the mouse: the next
        /// move is dropped, the flag is reset and, because this returns before the try block, no
        /// repaint happens. Moves without the left button go only to the base; left-button moves
        /// feed the drag context, then the base, then edge scrolling, and always end with a
        /// repaint.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (TimelineService.IgnoreMouse)
            {
                // the context menu closed
                TimelineService.IgnoreMouse = false;
                //Ignore movements until the cuePoint is updated
                return;
            }

            try
            {
                if (e.Button != MouseButtons.Left)
                {
                    base.OnMouseMove(e);
                    return;
                }

                if (dragContext != null)
                {
                    dragContext.ProcessMouseMove(e);
                }
                
                base.OnMouseMove(e);

                AdjustScrollForMovingLayersOutOfView(e);
            }
            finally
            {
                Invalidate();
            }
        }
        
        /// <summary>
        /// Returns the total bounds of all the shapes in the timeline (in slide time MS)
        /// </summary>
        public virtual RectangleF TotalMinShapeTimeRect(bool selectedOnly)
        {
            // Only showable, ungrouped layers count, and with selectedOnly only layers whose
            // contexts have a selection. X is forced to 0 before each union, so the result spans
            // from 0 to the largest width; rectangles of widths 500 and 800 give width 800. With
            // no matching layer the result is Empty.
            var totalRectangle = RectangleF.Empty;
            //Go through ALL layers
            foreach (TimeLayer tl in Layers)
            {
                if(tl.Time.HasChildren)
                {
                    //Is a group. Don't take into acount for paintedEndTime
                    continue;
                }
                if (selectedOnly && !tl.TimeLayerContext.TimeLayerContexts.HasSelectedLayers)
                {
                    continue;
                }

                if (!tl.Time.CanShow)
                {
                    continue;
                }

                // Get the rectangle for each shape
                if (totalRectangle == RectangleF.Empty)
                {
                    var rect = tl.ShapeMinimumTimeRect;
                    rect.X = 0;
                    totalRectangle = rect;
                }
                else
                {
                    var rect = tl.ShapeMinimumTimeRect;
                    rect.X = 0;
                    totalRectangle = RectangleF.Union(totalRectangle, rect);
                }
            }

            totalRectangle.X = 0;
            return totalRectangle;
        }

        public RectangleF TotalShapeTimeRect(bool selectedOnly)
        {
            // Same filters as TotalMinShapeTimeRect, but each rectangle keeps its position,
            // shifted by the layer's translation, before the union; with no matching layer it
            // stays Empty.
            var totalRectangle = RectangleF.Empty;
            //Go through ALL layers
            foreach (TimeLayer tl in Layers)
            {
	            if (tl.Time.HasChildren)
	            {
		            //Is a group. Don't take into acount for paintedEndTime
		            continue;
	            }
                if (selectedOnly && !tl.TimeLayerContext.TimeLayerContexts.HasSelectedLayers)
                {
                    continue;
                }

                if (!tl.Time.CanShow)
                {
                    continue;
                }

                // Get the rectangle for each shape
                var rect = tl.ShapeMinimumTimeRect;
                //The rect is in ITime coordinates, so we need to update the offsets to match the midi time.
                rect.Offset(tl.TranslateX, tl.TranslateY);

                if (totalRectangle == RectangleF.Empty)
                {
                    totalRectangle = rect;
                }
                else
                {
                    totalRectangle = RectangleF.Union(totalRectangle, rect);
                }
            }
            return totalRectangle;
        }

        /// <summary>
        /// A mintime of -1 means use the service's cached minimum. The shape bounds' X is raised to
        /// at least the panel edge plus scroll offset, and since Width is kept, Right moves with
        /// it: X 150 and Width 500 raised to X 200 give Right 700. Right is turned back into a time
        /// from the panel edge, unscrolled, and floored at mintime. With no shapes, the pixel
        /// passed is 0. The service and the Timeline are updated only when the value changes.
        /// </summary>
        public void SetPaintedEndTime(bool selectedOnly, int mintime = -1)
        {
            mintime = mintime == -1 ? TimelineService.CachedMinTime : mintime;
            var rp = TotalShapeTimeRect(selectedOnly);
            rp.X = Math.Max(rp.X, TimelineService.PanelWidth + TimeLayerScrollOffset.X);

            var timePixel = TimelineService.PixelToTime((int) Math.Round(rp.Right - TimeLayerScrollOffset.X) - TimelineService.PanelWidth);
            timePixel = Math.Max(timePixel, mintime);
            if (TimelineService.PaintedEndTime != timePixel)
            {
                TimelineService.PaintedEndTime = timePixel;
                Timeline.NotifyMinTimeChanged(timePixel);
            }
        }

        /// <summary>
        /// Only playhead, selection-edge and end-time drags scroll here. Beyond the left or right
        /// edge the timer starts, otherwise it stops and the bars are rebuilt; other drag types are
        /// left to AdjustScrollForMovingLayersOutOfView.
        /// </summary>
        internal void UpdateScrollingStatus(TimelineDragContext.DragOperations dragOperation, MouseEventArgs e)
        {
            switch (dragOperation)
            {
                case TimelineDragContext.DragOperations.Playhead:
                case TimelineDragContext.DragOperations.StartSelection:
                case TimelineDragContext.DragOperations.EndSelection:
                case TimelineDragContext.DragOperations.EndTime:
                    if (CheckScrollLeftCondition(e.X))
                    {
                        //If we should be scrolling left, start the scroll timer going and don't update the scroll bar position.
                        StartScrollTimer(ScrollDirection.Left);
                    }
                    else if (CheckScrollRightCondition(e.X))
                    {
                        //If we should be scrolling right, start the scroll timer going and don't update the scroll bar position.
                        StartScrollTimer(ScrollDirection.Right);
                    }
                    else
                    {
                        StopScrollTimer();
                        UpdateScrollBars();
                    }
                    break;
            }
        }

        /// <summary>
        /// The left edge is the panel's right side. The interval shrinks as the pointer goes
        /// further past it: with the edge at 200, x 199 gives 49 × 5 = 245 ms, x 180 gives 30 × 5 =
        /// 150 ms, and x 100 gives 50 - 100 = -50, raised to 1, so 5 ms. The interval is written
        /// even while the timer is running, so speed follows the pointer while direction stays
        /// fixed.
        /// </summary>
        private bool CheckScrollLeftCondition(int x)
        {
            if (x < ClientRectangle.Left + TimelineService.PanelWidth)
            {
                // If x has fallen out of the bounds of the window on the left as we are dragging, scroll the visible area left.
                var scrollDistanceOutsideBounds = 50 - ((ClientRectangle.Left + TimelineService.PanelWidth) - x);
                scrollDistanceOutsideBounds = Math.Min(50, scrollDistanceOutsideBounds);
                scrollDistanceOutsideBounds = Math.Max(1, scrollDistanceOutsideBounds);
                scrollTimer.Interval = 5 * scrollDistanceOutsideBounds;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same speed rule past the right edge: with Right 1000, x 1030 gives 50 - 30 = 20, so a
        /// 100 ms interval.
        /// </summary>
        private bool CheckScrollRightCondition(int x)
        {
            if (x > ClientRectangle.Right)
            {
                // If x has fallen out of the bounds of the window on the right as we are dragging, scroll the visible area right.
                var scrollDistanceOutsideBounds = 50 - (x - ClientRectangle.Right);
                scrollDistanceOutsideBounds = Math.Min(50, scrollDistanceOutsideBounds);
                scrollDistanceOutsideBounds = Math.Max(1, scrollDistanceOutsideBounds);
                scrollTimer.Interval = 5 * scrollDistanceOutsideBounds;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same speed rule above the header bottom, so dragging into the ruler or header area
        /// scrolls rows up.
        /// </summary>
        private bool CheckScrollUpCondition(int y)
        {
            if (y < ClientRectangle.Top + TimelineService.HeaderHeight)
            {
                // If y has fallen out of the bounds of the window on the top as we are dragging, scroll the visible area up.
                var scrollDistanceOutsideBounds = 50 - ((ClientRectangle.Top + TimelineService.HeaderHeight) - y);
                scrollDistanceOutsideBounds = Math.Min(50, scrollDistanceOutsideBounds);
                scrollDistanceOutsideBounds = Math.Max(1, scrollDistanceOutsideBounds);
                scrollTimer.Interval = 5 * scrollDistanceOutsideBounds;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same speed rule below the client bottom.
        /// </summary>
        private bool CheckScrollDownCondition(int y)
        {
            if (y > ClientRectangle.Bottom)
            {
                // If y has fallen out of the bounds of the window on the bottom as we are dragging, scroll the visible area down.
                var scrollDistanceOutsideBounds = 50 - (y - ClientRectangle.Bottom);
                scrollDistanceOutsideBounds = Math.Min(50, scrollDistanceOutsideBounds);
                scrollDistanceOutsideBounds = Math.Max(1, scrollDistanceOutsideBounds);
                scrollTimer.Interval = 5 * scrollDistanceOutsideBounds;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs only while a selected layer is being resized by its left, right or bottom edge;
        /// then the timer starts in the first matching direction, or stops when the pointer is back
        /// inside.
        /// </summary>
        private void AdjustScrollForMovingLayersOutOfView(MouseEventArgs e)
        {
            if (!ShouldAdjustScrollForMovingSelectedLayersOutOfView())
            {
                return;
            }

            ScrollDirection scrollDirection = GetScrollDirectionForMovingOutOfView(e);
            if (scrollDirection != ScrollDirection.None)
            {
                StartScrollTimer(scrollDirection);
            }
            else
            {
                StopScrollTimer();
            }
        }

        /// <summary>
        /// Left, right, up and down are tested in that order and the first match wins, so a pointer
        /// past both the left and bottom edges scrolls left. Each test also rewrites the timer
        /// interval.
        /// </summary>
        private ScrollDirection GetScrollDirectionForMovingOutOfView(MouseEventArgs mouseArgs)
        {
            if (CheckScrollLeftCondition(mouseArgs.X))
            {
                return ScrollDirection.Left;
            }
            if (CheckScrollRightCondition(mouseArgs.X))
            {
                return ScrollDirection.Right;
            }
            if (CheckScrollUpCondition(mouseArgs.Y))
            {
                return ScrollDirection.Up;
            }
            if (CheckScrollDownCondition(mouseArgs.Y))
            {
                return ScrollDirection.Down;
            }
            return ScrollDirection.None;
        }

        /// <summary>
        /// Only resize edges count; a plain move of a selected layer does not scroll the view here.
        /// </summary>
        private bool ShouldAdjustScrollForMovingSelectedLayersOutOfView()
        {
            if (Layers == null || !Layers.HasSelectedLayers)
            {
                return false;
            }

            return Layers.SelectedLayers.Any(l => l.DragEdge == DragEdge.SizeL ||
                l.DragEdge == DragEdge.SizeR || l.DragEdge == DragEdge.SizeB);
        }

        /// <summary>
        /// Wheel over the ruler right of the panel zooms (up zooms in, down out) and pushes the
        /// interval and cell width to the layers again. Elsewhere it scrolls rows by one
        /// SmallChange, which UpdateScrollBars sets to the default cell height, doing nothing when
        /// the bar is disabled.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (e.Y >= 0 && e.Y <= TimelineService.RulerHeight && e.X > TimelineService.PanelWidth)
            {
                if (e.Delta > 0)
                {
                    ZoomIn();
                }
                else if (e.Delta < 0)
                {
                    ZoomOut();
                }

                foreach (var layer in Layers)
                {
                    ((TimeLayer) layer).OnZoomChanged(TimelineService.Interval, TimelineService.CellWidth);
                }
                return;
            }

            var vs = timeline.vScrollBar;
            if (!vs.Enabled) 
            {
                return;
            }

            var value = vs.Value;
            //scroll up on wheel forward, down on wheel back
            if (e.Delta > 0)
            {
                value = Math.Max(value - vs.SmallChange, vs.Minimum);
            }
            else if (e.Delta < 0)
            {
                // Downward scrolling stops where the last row meets the bottom: Maximum 600,
                // client height 400 and header 60 give 600 - 339 = 261, the same limit
                // UpdateScrollBars applies.
                value = Math.Min(value + vs.SmallChange, vs.Maximum - (ClientRectangle.Height - (TimelineService.HeaderHeight + 1)));
            }
            vs.Value = MathEx.Constrain(value, vs.Minimum, vs.Maximum);

            if (e.Delta != 0)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// LockZOrder is cleared first, even with no time manager. A right release with no button
        /// still held opens the context menu and drops the drag context without letting it process
        /// the release. Otherwise the drag context handles the release, the base runs only if it
        /// did not, and StopScrollTimer gets the finished operation so an end-time drag ends
        /// scrolled to the far right.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            TimelineService.LockZOrder = false;
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            if ((e.Button == MouseButtons.Right) && (Control.MouseButtons == MouseButtons.None))
            {
                timeline.NotifyPlaybackChanged(false);
                Focus();

                ShowContextMenu(new Point(e.X, e.Y), false);

                dragContext = null;

                base.OnMouseUp(e);
                return;
            }

            var processed = false;
            var dragOperation = TimelineDragContext.DragOperations.None;
            if (dragContext != null)
            {
                var temp = dragContext;
                processed = temp.ProcessMouseUp(e);
                dragOperation = temp.DragOperation;
                dragContext = null;
            }

            if (!processed)
            {
                base.OnMouseUp(e);
            }

            StopScrollTimer(dragOperation);
        }

        /// <summary>
        /// Exactly one selected TimeLayer uses its own popup; any other count creates a fresh menu
        /// from TimeLayerContextMenuType, and a single selected layer of another type shows
        /// nothing. The menu is synced to the selection and to a cue point under the cursor. In the
        /// automation path the menu is not shown standalone, and a refused mouse-opened menu clears
        /// IgnoreMouse again.
        /// </summary>
        protected virtual void ShowContextMenu(Point p, bool fromMenuKey, bool authoringAutomationNonModal = false)
        {
            TimeLayerContextMenu c = null;
            //Create a selectedLayers only context menu.
            if (Layers.SelectedLayers.Count == 1)
            {
                if (Layers.SelectedLayers[0] is TimeLayer selectedLayer)
                {
                    c = selectedLayer.ContextPopup;
                }
            }
            else
            {
                c = CreateTimeLayerContextMenu();
            }

            if (c != null)
            {
                c.SyncMenuToSelectedLayers(TimelineService.TimeManager, Layers.SelectedLayers.ToList(), GetSelectedTimelineCuePoint());

                if (!fromMenuKey)
                {
                    TimelineService.IgnoreMouse = true;
                    // Prevents ghost drag rendering (e.g., playhead line) during menu move/resize events.
                }

                lastOpenedLayerContextMenuForAutomation = c;

                if (authoringAutomationNonModal)
                {
                    if (!c.CanShowStandaloneForAuthoringAutomation(this, new Point(p.X, p.Y), fromMenuKey))
                    {
                        lastOpenedLayerContextMenuForAutomation = null;
                        if (!fromMenuKey)
                        {
                            TimelineService.IgnoreMouse = false;
                            return;
                        }
                    }
                }
                else
                {
                    c.ShowStandalone(this, new Point(p.X, p.Y));
                }
            }
        }

        public void ShowAutomationContextMenu(Point clientPoint)
        {
            ShowContextMenu(clientPoint, false, true);
        }

        /// <summary>
        /// Looks only in the ruler right of the panel and returns the first cue, in list order,
        /// within 5 pixels of the pointer, or null.
        /// </summary>
        private ITimelineCuePoint GetSelectedTimelineCuePoint()
        {
            var p = PointToClient(System.Windows.Forms.Cursor.Position);
            if (p.Y >= 0 && p.Y <= TimelineService.RulerHeight && p.X > TimelineService.PanelWidth)
            {
                foreach (var tCuePoint in TimelineService.TimeManager.TimelineCuePoints)
                {
                    var ct = tCuePoint.PaintTime;
                    var x = TimelineService.PanelWidth + TimelineService.TimeToPixel(ct) + TimeLayerScrollOffset.X;
                    if (p.X >= x - 5 && p.X <= x + 5)
                    {
                        return tCuePoint;
                    }
                }
            }

            return null;
        }

        public TimeLayerContextMenu CreateTimeLayerContextMenu()
        {
            return Activator.CreateInstance(TimeLayerContextMenuType) as TimeLayerContextMenu;
        }

        /// <summary>
        /// Created on first use with OnBeginUpdate and OnEndUpdate, which forward to the base
        /// BeginUpdate and EndUpdate; OnPaint skips painting while the counter is busy.
        /// </summary>
        ReferenceCounter UpdateCounter
        {
            get
            {
                if (updateCounter == null)
                    updateCounter = new ReferenceCounter("Timeline Drawing", OnBeginUpdate, OnEndUpdate);
                return updateCounter;
            }
        }

        void OnBeginUpdate(object sender, EventArgs e)
        {
            base.BeginUpdate();
        }

        void OnEndUpdate(object sender, EventArgs e)
        {
            base.EndUpdate();
        }

        /// <summary>
        /// Legacy begin/end pairs are routed through the reference counter with a single token, so
        /// repeated BeginUpdate calls do not nest and one EndUpdate closes them.
        /// </summary>
        public override void BeginUpdate()
        {
            if (legacyUpdateState == null)
                legacyUpdateState = BeginVisualUpdate(null);
        }

        public override void EndUpdate()
        {
            if (legacyUpdateState != null)
            {
                EndVisualUpdate(legacyUpdateState);
                legacyUpdateState = null;
            }
        }

        /// <summary>
        /// Callers must pass the returned token or its state back, either by disposing it, as
        /// MoveSelection does, or through EndVisualUpdate.
        /// </summary>
        public IDisposable BeginVisualUpdate(object userState)
        {
            return UpdateCounter.AddRef(userState);
        }

        public void EndVisualUpdate(object state)
        {
            UpdateCounter.Release(state);
        }

        /// <summary>
        /// True only for timeline-tab managers, when the item or its root parent is the tab's main
        /// time manager; for every other manager it returns false.
        /// </summary>
        public bool IsBackgroundShape(ITime t)
        {
            var isBackgroundShape = false;
            // Are we dealing with a Slide SubSlideModel timetable???
            if (TimelineService.TimeManager is ITimelineTab slideTimeManager)
            {
                //Is this item the Background of the slide?
                if (slideTimeManager.MainTimeManager == t.RootTimeParent || slideTimeManager.MainTimeManager == t)
                {
                    isBackgroundShape = true;
                }
            }

            return isBackgroundShape;
        }

        /// <summary>
        /// Grouping changes which rows exist and their heights, so heights are marked dirty before
        /// the scroll bars are recomputed.
        /// </summary>
        internal void ReloadGroup()
        {
            MakeRowHeightDirty();
            CalcAutoScroll();
        }

        private void MakeRowHeightDirty()
        {
            (TimelineService.TimeManager as ITimeManagerCollectionItem)?.MakeRowHeightDirty();
        }

        /// <summary>
        /// Setting a different Timeline also shares its tooltip with this table; setting the same
        /// one does nothing.
        /// </summary>
        public Timeline Timeline
        {
            get { return timeline; }
            set
            {
                if (timeline != value)
                {
                    timeline = value;
                    if (timeline != null)
                        ToolTip = timeline.ToolTip;
                }
            }
        }

        /// <summary>
        /// Calls while the timer runs are ignored, so the first direction holds until
        /// StopScrollTimer.
        /// </summary>
        public void StartScrollTimer(ScrollDirection direction)
        {
            if (!scrollTimer.Enabled)
            {
                this.direction = direction;
                scrollTimer.Start();
            }
        }

        /// <summary>
        /// Acts only when the timer is running: it stops, rebuilds the bars and, after an end-time
        /// drag, moves the horizontal bar to its Maximum so the extended end stays in view.
        /// </summary>
        public void StopScrollTimer(TimelineDragContext.DragOperations scrollDragOperation = TimelineDragContext.DragOperations.None)
        {
            var scrollTimer = this.scrollTimer;
            if (scrollTimer != null && scrollTimer.Enabled)
            {
                scrollTimer.Stop();
                UpdateScrollBars();
                if (scrollDragOperation == TimelineDragContext.DragOperations.EndTime)
                {
                    timeline.hScrollBar.Value = timeline.hScrollBar.Maximum;
                }
            }
        }

        /// <summary>
        /// Each tick scrolls the Timeline one step in the stored direction and repaints child
        /// controls too.
        /// </summary>
        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            switch (direction)
            {
                case ScrollDirection.None:
                    return;
                case ScrollDirection.Up:
                    timeline.ScrollUp();
                    break;
                case ScrollDirection.Down:
                    timeline.ScrollDown();
                    break;
                case ScrollDirection.Left:
                    timeline.ScrollLeft();
                    break;
                case ScrollDirection.Right:
                    timeline.ScrollRight();
                    break;
            }

            Invalidate(true);
        }

        /// <summary>
        /// With Shift the time snaps to the nearest cell: x 330, scroll -120 and panel 200 give 250
        /// pixels, 250 / 40 = 6.25 rounds to 6, and 6 × 250 = 1500. Decimal rounding goes to even,
        /// so 2.5 cells becomes 2. Without Shift the raw pixel is converted by PixelToTime.
        /// </summary>
        public int ClosestCell(MouseEventArgs e)
        {
            //if the shift key is not pressed, return the closest Time.
            //aka, no source.
            var refValue = 0;
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                refValue = e.X - ScrollPosition.X - TimelineService.PanelWidth;
                refValue = (int) Math.Round((decimal) refValue/(decimal) TimelineService.CellWidth, 0);
                return refValue*TimelineService.Interval;
            }

            refValue = e.X - ScrollPosition.X - TimelineService.PanelWidth;
            refValue = TimelineService.PixelToTime(refValue);
            return refValue;
        }

        /// <summary>
        /// First cell index at the left of the cell area: a scroll of -130 with 40-pixel cells
        /// gives 3.25, floored to 3.
        /// </summary>
        int LeftCell()
        {
            float cell = (float) -ScrollPosition.X/(float) TimelineService.CellWidth;
            return (int) Math.Floor(cell);
        }

        /// <summary>
        /// Cells needed to cover the area right of the panel, rounded up: (1200 - 200) / 40 = 25.
        /// </summary>
        int VisibleCellCount()
        {
            return (int) Math.Ceiling((float) (ClientSize.Width - TimelineService.PanelWidth)/(float) TimelineService.CellWidth);
        }

        /// <summary>
        /// Repaints and lets the Timeline react to the show-only-at-playhead change.
        /// </summary>
        private void OnlyShowObjectsAtPlayheadChanged()
        {
            Invalidate();
            Timeline.NotifyShowOnlyAtPlayheadChanged();
        }

        delegate void UpdateScrollBarsHandler();

        /// <summary>
        /// Skipped at zero height, re-posted from other threads, and skipped without a time manager
        /// or with an invalid size. Vertical: range 0 to TotalRowHeight with a page of the height
        /// below the header, enabled only when content is taller than the page. Example: 600 rows
        /// in a 400 client with header 60 gives page 340, enabled, and a value limited to 600 - 339
        /// = 261.
        /// </summary>
        private void UpdateScrollBars()
        {
            if (Height == 0)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateScrollBarsHandler(UpdateScrollBars));
                return;
            }
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            if (!TimelineService.ValidateRectangleWidthHeight(ClientSize))
            {
                return;
            }

            var vScrollBar = timeline.vScrollBar;
            if (vScrollBar != null)
            {
                vScrollBar.Minimum = 0;
                vScrollBar.SmallChange = TimelineService.DefaultCellHeight;
                vScrollBar.LargeChange = Math.Max(ClientRectangle.Height - TimelineService.HeaderHeight, 0);
                if (TimelineService.TimeManager != null)
                    vScrollBar.Maximum = TimelineService.TimeManager.TotalRowHeight;
                // A disabled bar is reset to 0 so rows are never left scrolled away.
                vScrollBar.Enabled = vScrollBar.Maximum > vScrollBar.LargeChange;

                if (vScrollBar.Enabled == false)
                    vScrollBar.Value = 0;

                var currentScrollValue = vScrollBar.Value;

                var maxScrollBarHeight = Math.Max(timeline.vScrollBar.Maximum - (ClientRectangle.Height - (TimelineService.HeaderHeight + 1)), 0);

                MathEx.Constrain(ref currentScrollValue, vScrollBar.Minimum, maxScrollBarHeight);
                vScrollBar.Value = currentScrollValue;
            }

            // Horizontal: Maximum is the total duration in pixels plus the service's padding,
            // enabled only when that duration fills the page. Example: client 1200 and panel 200
            // give a page of 1000, so a duration of 800 pixels disables the bar and resets it to
            // 0.
            var hScrollBar = timeline.hScrollBar;
            if (hScrollBar != null)
            {
                hScrollBar.Minimum = 0;
                hScrollBar.SmallChange = TimelineService.CellWidth;
                hScrollBar.LargeChange = Math.Max((ClientRectangle.Width - TimelineService.PanelWidth), 0);

                var visibleTime = TimelineService.TimeToPixel(TimelineService.TimeManager.TotalDuration);

                hScrollBar.Maximum = visibleTime + TimelineService.MarginScrollPadding;
                hScrollBar.Enabled = visibleTime >= hScrollBar.LargeChange;

                if (hScrollBar.Enabled == false)
                    hScrollBar.Value = 0;

                var currentScrollValue = hScrollBar.Value;
                MathEx.Constrain(ref currentScrollValue, hScrollBar.Minimum, hScrollBar.Maximum);
                if (hScrollBar.Value != currentScrollValue)
                {
                    hScrollBar.Value = currentScrollValue;
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Visible cell area in content pixels: the origin is the bar values, the size is the
        /// client minus panel width and ruler height. Example: bars at 120 and 40 in a 1200 × 400
        /// client with panel 200 and ruler 30 give (120, 40, 1000, 370). ScrollTo and playhead
        /// tracking measure against it.
        /// </summary>
        public Rectangle WorkingArea => new Rectangle(-TimeLayerScrollOffset.X, -TimeLayerScrollOffset.Y,
                                                      ClientRectangle.Width - TimelineService.PanelWidth,
                                                      ClientRectangle.Height - TimelineService.RulerHeight);

        protected override void OnPaintStage(PaintLayeredEventArgs e)
        {
            DrawCells(e);
        }

        /// <summary>
        /// Order sets the stacking: background and row dividers under the layers, ruler ticks over
        /// them, then the subclass overlay and the end line on top.
        /// </summary>
        protected override void OnPaintLayers(PaintLayeredEventArgs e)
        {
            if (Layers == null)
            {
                return;
            }

            DrawCustomUnderlay(e);
            base.OnPaintLayers(e);
            DrawRuler(e, true);
            DrawCustomOverlay(e);
            DrawMargin(e.Graphics);
        }

        /// <summary>
        /// Each paint marks the time manager dirty before the base paint runs.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (UpdateCounter.Busy)
                return;

            if (TimelineService.TimeManager == null)
            {
                return;
            }
            ((ITimeManagerCollectionItem)TimelineService.TimeManager).MakeTimeManagerDirty();

            base.OnPaint(e);
        }

        /// <summary>
        /// Second ruler pass draws the labels and cue points, then the panel, playhead handle and
        /// line; the selection band comes last so it tints everything beneath it.
        /// </summary>
        protected override void OnPaintCustom(PaintLayeredEventArgs e)
        {
            base.OnPaintCustom(e);
            DrawRuler(e, false);

            DrawPanel(e);

            DrawPlayhead(e.Graphics);
            DrawPlayheadLine(e.Graphics);
            DrawSelection(e);
        }

        protected virtual void DrawCustomOverlay(PaintLayeredEventArgs e)
        {
        }

        /// <summary>
        /// Paints the app background and the row dividers of the cell area, from the panel edge to
        /// the display width.
        /// </summary>
        protected virtual void DrawCustomUnderlay(PaintLayeredEventArgs e)
        {
            Painter.PaintAppBackground(e.Graphics, FindForm(), this);
            DrawLayerDividingLines(e.Graphics, TimelineService.PanelWidth, DisplayRectangle.Width);
        }

        /// <summary>
        /// Both edges are measured from the panel edge: the start is raised to 0 so the band never
        /// enters the panel, and the end is limited to the painted end. Example: start -50 becomes
        /// 0, and an end of 900 with the painted end at 700 becomes 700.
        /// </summary>
        private void DrawSelection(PaintLayeredEventArgs e)
        {
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            if (!TimelineService.TimeManager.HasSelection)
            {
                return;
            }

            Graphics g = e.Graphics;
            int start = TimelineService.TimeToPixel(TimelineService.TimeManager.SelectionStart) + TimeLayerScrollOffset.X;
            start = Math.Max(start, 0);
            int finish = TimelineService.TimeToPixel(TimelineService.TimeManager.SelectionEnd) + TimeLayerScrollOffset.X;
            var paintedEndTimePixels = TimelineService.TimeToPixel(TimelineService.PaintedEndTime) + TimeLayerScrollOffset.X;
            finish = Math.Min(finish, (int) paintedEndTimePixels);
            var height = ClientRectangle.Bottom - TimeLayerScrollOffset.Y;
            var y = TimelineService.RulerHeight - 1;
            var x = TimelineService.PanelWidth;
            Rectangle r = new Rectangle(x + start, y, finish - start, height);
            DrawSelectionCore(g, r);
        }

        /// <summary>
        /// An alpha of 51 out of 255 gives a 20 percent tint of the theme's selection colour.
        /// </summary>
        protected virtual void DrawSelectionCore(Graphics g, Rectangle selectionRectangle)
        {
            using (Brush b = new SolidBrush(Color.FromArgb(51, MetroTheme.ColorTable.TimelinePlayheadSelectionColor)))
            {
                g.FillRectangle(b, selectionRectangle);
            }
        }

        /// <summary>
        /// Paints the app background below the last row and, when enabled, over the rows up to the
        /// painted end; both rectangles must pass the service's size check, and nothing is drawn
        /// with no rows or a control narrower than the panel.
        /// </summary>
        private void DrawCells(PaintLayeredEventArgs e)
        {
            if (TimelineService.TimeManager?.GetCachedVisibleChildren() == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            //Draw the cell area for all visible rows.
            var height = TimelineService.TimeManager.TotalRowHeight;
            if (height == 0 || Width < TimelineService.PanelWidth || Height <= 0)
            {
                return;
            }

            var rect2 = new Rectangle(TimelineService.PanelWidth,
                                      TimelineService.HeaderHeight + height,
                                      ClientRectangle.Width - TimelineService.PanelWidth,
                                      ClientRectangle.Height - height);
            if (TimelineService.ValidateRectangleWidthHeight(rect2))
            {
                Painter.PaintAppBackground(g, FindForm(), this, rect2);
            }

            var paintedEndTimePixels = TimelineService.TimeToPixel(TimelineService.PaintedEndTime) + TimeLayerScrollOffset.X;
            var rect3 = new Rectangle(TimelineService.PanelWidth,
                                      TimelineService.HeaderHeight,
                                      paintedEndTimePixels,
                                      height);

            if (!TimelineService.ValidateRectangleWidthHeight(rect3))
            {
                return;
            }

            if (Enabled)
            {
                // draw a transparent fill over the cell area
                Painter.PaintAppBackground(g, FindForm(), this, rect3);
            }
        }

        /// <summary>
        /// Called twice per paint: the ticks pass clears the ruler and draws tick marks, the other
        /// pass draws time labels; both then draw the highlight band and cue points. Cell i spans
        /// from PanelWidth + (i - 1) × width + scroll, so its right edge, where the tick goes, is
        /// at time i intervals.
        /// </summary>
        private void DrawRuler(PaintLayeredEventArgs e, bool ticks)
        {
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            if (Width < TimelineService.PanelWidth || Height <= 0)
            {
                return;
            }
            Graphics g = e.Graphics;
            Pen p = null;
            try
            {
                //Pens aren't sheared in value equality, so we manually free it at the end.
                Rectangle r = Rectangle.Round(e.ClipRectangle);
                r.Offset(AutoScrollPosition);
                var scrollPosition = ScrollPosition;
                scrollPosition.Y = 0;
                Point scroll = scrollPosition;
                p = new Pen(MetroTheme.ColorTable.TimelineRulerColor);

                if (ticks)
                {
                    // clear the ruler background
                    var ruleRect = new Rectangle(TimelineService.PanelWidth, 0, ClientRectangle.Width - TimelineService.PanelWidth,
                                                 TimelineService.RulerHeight - 1);
                    if (ruleRect.Width > 0 && ruleRect.Height > 0)
                    {
                        using (var sb = new SolidBrush(MetroTheme.ColorTable.TimelineHeaderBackground))
                        {
                            g.FillRectangle(sb, ruleRect);
                        }
                    }
                }

                // calculate range of cells to paint.
                int left = LeftCell();
                int right = left + VisibleCellCount();

                // create formatting objects used for drawing seconds
                int width = TimelineService.CellWidth;
                int height = TimelineService.RulerHeight;


                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
                {
                    format.LineAlignment = StringAlignment.Center;
                    // draw cells


                    Rectangle last = Rectangle.Empty;
                    for (int i = left; i <= right; ++i)
                    {
                        Rectangle rect = new Rectangle(0, 0, width, height);
                        rect.Offset(TimelineService.PanelWidth + (((i - 1) * width) + scroll.X), scroll.Y);

                        if (ticks)
                        {
                            if (i > 0)
                            {
                                //draw lines.
                                if (i % TimelineService.IntervalsPerUnit == 0 || (TimelineService.IntervalsPerUnit == 8 && i%TimelineService.IntervalsPerUnit == 4))
                                {
                                    g.DrawLine(p, rect.Right, rect.Bottom - 9, rect.Right, rect.Bottom - 2);
                                }
                                else
                                {
                                    g.DrawLine(p, rect.Right, rect.Bottom - 6, rect.Right, rect.Bottom - 2);
                                }
                            }
                        }
                        else
                        {
                            // Labels sit on whole-unit ticks: offsetting by width minus half the
                            // text width centres the text on the cell's right edge, and a label is
                            // skipped when it would overlap the previous one padded by 5 pixels.
                            if (i > 0 && i%TimelineService.IntervalsPerUnit == 0)
                            {
                                //draw time labels.
                                var value = i/(float) TimelineService.IntervalsPerUnit;
                                var str = StringInIntervalUnits(value);
                                if (str.Length > 0)
                                {
                                    var strRect = rect;
                                    var sz = TextRenderer.MeasureText(str, Font);
                                    strRect.Offset(width - (int) sz.Width/2, -3);
                                    strRect.Width = (int) sz.Width;
                                    if (last == Rectangle.Empty || !strRect.IntersectsWith(last))
                                    {
                                        using (DeviceIndependentFont font = new DeviceIndependentFont(MetroTheme.Fontname, 11f, FontStyle.Regular, GraphicsUnit.Pixel))
                                        {
                                            gdi32.DrawText(g, str, font, MetroTheme.ColorTable.TimelineLabelTextColor, strRect, DrawTextFlags.HorizontalCenter | DrawTextFlags.VerticalCenter | DrawTextFlags.NoPrefix);
                                        }
                                        strRect.Width += 5;
                                        last = strRect;
                                    }
                                }
                            }
                        }
                    }
                }

                // highlight highlight area if animation editing
                if (Layers is TimelineLayers layers)
                {
                    layers.GetHighlightPaintInfo(out var highlight, out var highlightColor, out var highlightStart, out var highlightEnd);

                    // When the layers report a highlight, the ruler is tinted between the given
                    // start and end pixels.
                    if (highlight)
                    {
                        RectangleF rect = new RectangleF(highlightStart, 0, highlightEnd - highlightStart, timeline.TimelineService.RulerHeight);
                        using (Brush b = new SolidBrush(highlightColor))
                        {
                            g.FillRectangle(b, rect);
                        }
                    }
                }

                DrawTimelineCuePoints(e);
            }
            finally
            {
                if (p != null)
                {
                    p.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the triangle from the two top corners of PlayheadBounds to its bottom middle, and
        /// skips it when its centre is over the panel.
        /// </summary>
        private void DrawPlayhead(Graphics g)
        {
            var playheadRect = PlayheadBounds;
            var panelRect = GetPanelRect();
            if (playheadRect.Center().X < panelRect.X + panelRect.Width)
            {
                return;
            }

            var playheadPoints = new[] {playheadRect.TopLeft(), playheadRect.TopRight(), playheadRect.BottomMiddle()};

            // Anti-alias the drawing
            MetroRenderer.RenderWithSmoothingMode(SmoothingMode.AntiAlias, g, graphics =>
            {
                using (Brush brush = new SolidBrush(MetroTheme.ColorTable.TimelinePlayheadColor))
                using (Pen pen = new Pen(brush))
                {
                    graphics.DrawPolygon(pen, playheadPoints);
                    graphics.FillPolygon(brush, playheadPoints);
                }
            });
        }

        /// <summary>
        /// d is in units of the interval type. Seconds-based types format d seconds as mm:ss, or
        /// hh:mm:ss from one hour up: 75 gives 01:15 and 3725 gives 01:02:05. Ten and thirty second
        /// types multiply first, so 3 becomes 30 or 90 seconds. An unknown type returns an empty
        /// string, which DrawRuler skips.
        /// </summary>
        private string StringInIntervalUnits(float d)
        {
            switch (TimelineService.IntervalType)
            {
                case TimelineIntervalType.Eighths:
                case TimelineIntervalType.QuarterSeconds:
                case TimelineIntervalType.HalfSeconds:
                case TimelineIntervalType.Seconds:
                {
                    var sp = TimeSpan.FromSeconds(d);
                    return sp.ToString(sp.Hours > 0 ? "hh\\:mm\\:ss" : "mm\\:ss");
                }
                case TimelineIntervalType.TenSeconds:
                    d *= 10;
                    return string.Format(Resources.XSeconds, d.ToString("N0"));
                case TimelineIntervalType.ThirtySeconds:
                    d *= 30;
                    return string.Format(Resources.XSeconds, d.ToString("N0"));
                case TimelineIntervalType.Minutes:
                    return string.Format(Resources.XMinutes, d.ToString("N0"));
                case TimelineIntervalType.Hours:
                    return string.Format(Resources.XHours, d.ToString("N0"));
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Cues after the painted end are skipped. Marker polygon and text rectangle come from the
        /// service using the cue time and label size, and are shifted by the horizontal scroll
        /// only, with Y zeroed so markers stay in the ruler; the drawn text is the cue's Id.
        /// </summary>
        private void DrawTimelineCuePoints(PaintLayeredEventArgs e)
        {
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            if (Width < TimelineService.PanelWidth || Height <= 0)
            {
                return;
            }
            Graphics g = e.Graphics;
            var tCuePointColor = MetroTheme.ColorTable.TimelineMarkerColor;
            using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 6.0f, FontStyle.Bold, GraphicsUnit.Point))
            using (var tCuePointBackColorBrush = new SolidBrush(tCuePointColor))
            {
                //Draw dimple triangles
                IReadOnlyList<ITimelineCuePoint> orderedTimelineCuePoints = TimelineService.TimeManager.TimelineCuePoints.AsReadOnly();
                for (int i = 0; i < orderedTimelineCuePoints.Count; i++)
                {
                    ITimelineCuePoint timelineCuePoint = orderedTimelineCuePoints[i];
                    if (timelineCuePoint.PaintTime > TimelineService.PaintedEndTime)
                    {
                        continue;
                    }
                    var textSize = TextRenderer.MeasureText(e.Graphics, (i + 1).ToString(), font);
                    textSize.Width = gdi32.GetTextWidth(e.Graphics, (i + 1).ToString(), font, 1000);
                    var points = TimelineService.GetTimelineCuePointPoints(timelineCuePoint.PaintTime, textSize);
                    {
                        var scrollPositionPoint = TimeLayerScrollOffset;
                        scrollPositionPoint.Y = 0;
#pragma warning disable IDE0180
                        Point scrollPosition = scrollPositionPoint;
#pragma warning restore IDE0180
                        Offset(scrollPosition, points);
                        e.Graphics.FillPolygon(tCuePointBackColorBrush, points);
#pragma warning disable CA1314
                        var textRect = TimelineService.GetTimelineCuePointTextRectangle(timelineCuePoint.PaintTime, textSize);
#pragma warning restore CA1314
                        scrollPositionPoint = TimeLayerScrollOffset;
                        scrollPositionPoint.Y = 0;
                        scrollPosition = scrollPositionPoint;
                        textRect.Offset(scrollPosition.X, 0);
                        gdi32.DrawText(e.Graphics, timelineCuePoint.Id.ToString(), font, Color.White, textRect, DrawTextFlags.HorizontalCenter | DrawTextFlags.VerticalCenter | DrawTextFlags.NoPrefix);
                    }
                }
            }
        }

        /// <summary>
        /// Point is a struct, so each element is copied, offset and written back; offsetting the
        /// copy alone would leave the array unchanged.
        /// </summary>
        private static void Offset(Point offset, Point[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                Point p = points[i];
                p.Offset(offset.X, offset.Y);
                points[i] = p;
            }
        }

        /// <summary>
        /// Rows are layers that are visible or have no parent, ordered by Top. With no rows, one
        /// divider is drawn at the header bottom. Otherwise each row gets its bottom divider, the
        /// first row also a top one, and selected rows get a background stripe first plus a
        /// vertical line at x 0. In the left panel, unselected dividers start 2 pixels in.
        /// </summary>
        private void DrawLayerDividingLines(Graphics g, int leftBound, int rightBound, bool leftPanel = false)
        {
            if (TimelineService == null)
            {
                return;
            }

            if (Layers == null)
            {
                return;
            }

            var rows = Layers.Where(LayerNeedsDividingLine).OrderBy(layer => layer.Top).ToList();
            using (Pen dividerPen = new Pen(MetroTheme.ColorTable.TimelineLayerDividerLineColor))
            {
                //if there are no layers, just draw the divider
                if (rows.Count == 0)
                {
                    dividerPen.Color = MetroTheme.ColorTable.TimelineDividerLineColor;
                    var yPositionOfDividingLine = TimelineService.HeaderHeight - 1;
                    DrawDividingLineForLayer(g, dividerPen, leftBound, rightBound, yPositionOfDividingLine);
                }
                else
                {
                    for (var rowCounter = 0; rowCounter < rows.Count; rowCounter++)
                    {
                        var row = rows[rowCounter];
                        if (row.Selected)
                        {
                            DrawSelectedLayerRowStripe(g, row, leftBound, rightBound);
                        }
                        float topOfRow = TimelineService.HeaderHeight + TimeLayerScrollOffset.Y + row.Top - 1;
                        float bottomOfRow = TimelineService.HeaderHeight + TimeLayerScrollOffset.Y + (row.Top + row.Height);
                        int deltaLeftPosition;
                        if (rowCounter == 0)
                        {
                            var infoTuple = GetDividingLineInfoForLayer(rowCounter, rows, leftPanel, true);
                            dividerPen.Color = infoTuple.Item1;
                            deltaLeftPosition = infoTuple.Item2;
                            DrawDividingLineForLayer(g, dividerPen, leftBound + deltaLeftPosition, rightBound, topOfRow);
                        }
                        var tuple = GetDividingLineInfoForLayer(rowCounter, rows, leftPanel);
                        dividerPen.Color = tuple.Item1;
                        deltaLeftPosition = tuple.Item2;

                        DrawDividingLineForLayer(g, dividerPen, leftBound + deltaLeftPosition, rightBound, bottomOfRow);
                        if (row.Selected)
                        {
                            g.DrawLine(dividerPen, 0, topOfRow, 0, bottomOfRow);
                        }
                    }
                }
            }
        }

        private bool LayerNeedsDividingLine(Layer layer)
        {
            return layer.Visible || !layer.HasParent;
        }

        /// <summary>
        /// The last row has no next row, so it reports false.
        /// </summary>
        private bool NextRowIsSelected(int rowCounter, IList<Layer> rows)
        {
            return (rows.Count > rowCounter + 1) ? rows[rowCounter + 1].Selected : false;
        }

        private void DrawDividingLineForLayer(Graphics g, Pen dividerPen, int leftBound, int rightBound, float dividingLineYPosition)
        {
            g.DrawLine(dividerPen, leftBound, dividingLineYPosition, rightBound, dividingLineYPosition);
        }

        /// <summary>
        /// Offset 0 for selected rows, rows above a selected row, and any row outside the left
        /// panel; 2 otherwise. The top line of the first row uses the selected colour when that row
        /// is selected and the plain divider colour otherwise; other lines use the selected colour
        /// when either neighbour is selected.
        /// </summary>
        private Tuple<Color, int> GetDividingLineInfoForLayer(int rowCounter, IList<Layer> rows, bool leftPanel, bool topLine = false)
        {
            var row = rows[rowCounter];
            var nextRowIsSelected = NextRowIsSelected(rowCounter, rows);
            int deltaPosition = (row.Selected || nextRowIsSelected || !leftPanel) ? 0 : 2;
            Color colorForLine;
            if ((rowCounter == 0) && topLine)
            {
                colorForLine = row.Selected ? MetroTheme.ColorTable.TimelineLayerSelectedDividerLineColor : MetroTheme.ColorTable.TimelineDividerLineColor;
            }
            else
            {
                colorForLine = row.Selected || nextRowIsSelected ? MetroTheme.ColorTable.TimelineLayerSelectedDividerLineColor : MetroTheme.ColorTable.TimelineLayerDividerLineColor;
            }

            return new Tuple<Color, int>(colorForLine, deltaPosition);
        }

        private void DrawSelectedLayerRowStripe(Graphics g, Layer row, int leftBound, int rightBound)
        {
            using (SolidBrush stripeBrush = new SolidBrush(MetroTheme.ColorTable.TimelineLayerSelectedRowBackgroundColor))
            {
                g.FillRectangle(stripeBrush, leftBound, TimelineService.HeaderHeight + TimeLayerScrollOffset.Y + row.Top, rightBound, row.Height);
            }
        }

        /// <summary>
        /// Dotted line from the ruler bottom to the client bottom at the playhead, capped at the
        /// painted end like the handle, and not drawn while it lies over the panel.
        /// </summary>
        private void DrawPlayheadLine(Graphics g)
        {
            if (TimelineService.TimeManager == null || Width < TimelineService.PanelWidth || Height <= 0)
            {
                return;
            }

            var height = ClientSize.Height - TimelineService.RulerHeight;
            Point scroll = new Point(TimelineService.PanelWidth + ScrollPosition.X, TimelineService.RulerHeight);
            var width = TimelineService.CellWidth;

            Rectangle r = new Rectangle(0, 0, width, height);
            var playheadPosition = TimelineService.TimeToPixel(TimelineService.CurrentTime) + scroll.X;
            var paintedEndTimePixels = TimelineService.PaintedEndTimePixels(TimeLayerScrollOffset);
            r.Offset(Math.Min(playheadPosition, paintedEndTimePixels), scroll.Y);

            //Don't paint the cue point if it is underneath the panel.
            var panelRect = GetPanelRect();
            if (r.X < panelRect.X + panelRect.Width)
            {
                return;
            }

            using (Pen p = new Pen(MetroTheme.ColorTable.TabStripColor) {DashStyle = DashStyle.Dot})
            {
                g.DrawLine(p, r.Left, r.Top, r.Left, r.Bottom);
            }
        }

        private void DrawMargin(Graphics g)
        {
            if (TimelineService.TimeManager == null || Width < TimelineService.PanelWidth || Height <= 0)
            {
                return;
            }

            var marginLinePositionPoint = CalculateEndLineOffset();

            using (var font = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 11.5f, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                var sz = TextRenderer.MeasureText(Zaldaren.Timeline.Properties.Resources.TimelineEnd, font);
                var textRect = new Rectangle(marginLinePositionPoint.X + 7, TimelineService.RulerHeight, sz.Width, sz.Height);
                gdi32.DrawText(g, Zaldaren.Timeline.Properties.Resources.TimelineEnd, font, MetroTheme.ColorTable.TimelineRulerColor, textRect, DrawTextFlags.Top | DrawTextFlags.Left | DrawTextFlags.NoPrefix | DrawTextFlags.VerticalCenter | DrawTextFlags.EndEllipsis);
            }
            using (Pen p = new Pen(MetroTheme.ColorTable.TimelineRulerColor, 2.0f))
            {
                g.DrawLine(p, marginLinePositionPoint.X, marginLinePositionPoint.Y + (TimelineService.RulerHeight - 1), marginLinePositionPoint.X, ClientSize.Height);
            }
        }

        /// <summary>
        /// A painted end scrolled off to the left is pinned to x 0.
        /// </summary>
        private Point CalculateEndLineOffset()
        {
            var minPaintX = TimelineService.PaintedEndTimePixels(TimeLayerScrollOffset);
            if (minPaintX < 0)
            {
                minPaintX = 0;
            }

            return new Point(minPaintX, 0);
        }

        /// <summary>
        /// Linear scan matching the context by reference; returns the first match, or null.
        /// </summary>
        internal TimeLayer FindLayer(ITimeLayerContext context)
        {
            foreach (TimeLayer layer in Layers)
            {
                if (layer.TimeLayerContext == context)
                {
                    return layer;
                }
            }

            return null;
        }

        public void InvalidateScrollBars()
        {
            CalcAutoScroll();
            Invalidate();
        }

        /// <summary>
        /// Every layer is either selected or deselected, so layers whose Time is not in items lose
        /// their selection. Example: items [A] over layers for A and B selects A's layers and
        /// deselects B.
        /// </summary>
        public void Select(List<ITime> items, ulong reason)
        {
            if (items == null || TimeSelectionReason.HasReason(reason, TimeSelectionReason.Timeline)) // suppress select on initial load
                return;

            //Mark any that should be included in the selection.
            List<TimeLayer> toSelect = new List<TimeLayer>();
            foreach (ITime t in items)
            {
                var matchingLayers = Layers.FindLayer(t);
                if ((matchingLayers != null) && matchingLayers.Length > 0)
                    toSelect.AddRange(matchingLayers);
            }
            foreach (TimeLayer tl in Layers)
            {
                if (toSelect.Contains(tl))
                    tl.Select(reason);
                else
                    tl.Deselect(reason);
            }
        }

        public Point TimeLayerScrollOffset => new Point(ScrollPosition.X, ScrollPosition.Y);

        /// <summary>
        /// The controller row shows the base-layer label and no toggle icons.
        /// </summary>
        private bool IsTimeManagerController(ITimeManager t)
        {
            return t == TimelineService.TimeManager.TimeManagerController;
        }

        /// <summary>
        /// Children are visited in reverse order and expanded groups recurse through DrawRow before
        /// their own row is drawn; an item that cannot show is skipped together with its whole
        /// subtree.
        /// </summary>
        private void DrawPanelRows(Graphics g, ITimeManager root)
        {
            IList<ITime> timelineChildren = root?.GetChildrenAsITime(false);
            if (timelineChildren == null)
            {
                return;
            }

            int count = timelineChildren.Count;
            var i = count;
            for (var j = 0; j < count; j++)
            {
                i--;
                ITime child = timelineChildren[i];
                if (!child.CanShow) //Don't paint items that are hidden from the stage.
                {
                    continue;
                }

                DrawRow(g, child);
            }
        }

        /// <summary>
        /// Collapsed groups get a right-pointing caret shifted 1 pixel right, expanded ones a
        /// down-pointing caret shifted 1 pixel right and down.
        /// </summary>
        private static void DrawGroupCaret(Graphics g, Point arrowPoint, bool collapsed)
        {
            ArrowDirection dir;
            if (collapsed)
            {
                arrowPoint.Offset(1, 0);
                dir = ArrowDirection.Right;
            }
            else
            {
                arrowPoint.Offset(1, 1);
                dir = ArrowDirection.Down;
            }

            var arrowColor = MetroTheme.ColorTable.TimelineMarkerColor;
            MetroRenderer.DrawDropDownArrow(g, arrowPoint, arrowColor, dir);
        }

        /// <summary>
        /// The controller row gets no icons. Otherwise the eye box is drawn only when the row can
        /// hide, but the next column is reached in either case. Non-background rows get the lock
        /// box and, in the following column, the accessibility box. Groups get a caret and the
        /// label is drawn in italic when expanded. No label is drawn when the name is empty or the
        /// panel is narrower than its minimum width.
        /// </summary>
        private void DrawRow(Graphics g, ITime child)
        {
            Rectangle itemRect = GetRowRectForItem(child);
            var itemHasChildren = child.HasChildren;
            if (itemHasChildren && !child.ChildrenCollapsed)
            {
                DrawPanelRows(g, child);
            }

            var rowBgColor = child.Selected;
            var iconRectangle = itemRect;
            iconRectangle.Width = IconOutlineDimensions;
            iconRectangle.Height = IconOutlineDimensions;
            iconRectangle.Offset(IconStripLeftXOffset, (itemRect.Height - iconRectangle.Height) / 2);

            if (IsTimeManagerController(child))
            {
                //Do nothing to keep the exact rendering of the object saying "Base Layer Objects" to match the main controller.
            }
            else
            {
                if (child.CanHide)
                {
                    // draw the eye icon
                    Image iconImage = child.Hidden ? visibilityOffImage : visibilityOnImage;
                    DrawIconImage(g, iconImage, iconRectangle, child.Selected);
                }

                // The next icon always starts after the eye column, matching the fixed hit-test
                // columns.
                iconRectangle.Offset(IconSpacingAndOutline, 0);

                if (!IsBackgroundShape(child))
                {
                    // draw the lock icon, if warranted
                    if (child.CanLock)
                    {
                        // An unlocked row still gets an empty outlined box, so the column looks
                        // the same on every lockable row.
                        Image iconImage = child.Locked ? lockedOnImage : null;
                        DrawIconImage(g, iconImage, iconRectangle, rowBgColor);
                    }

                    // draw the a11y icon, if warranted
                    if (child.CanSetVisibleToAccessibilityTools)
                    {
                        // The third column is reached from the lock column whether or not a lock
                        // box was drawn, so the accessibility box always lands at x 97; hidden
                        // rows get an empty box.
                        iconRectangle.Offset(IconSpacingAndOutline, 0);
                        Image iconImage = child.Hidden ? null : child.VisibleToAccessibilityTools ? accessibilityOnImage : accessibilityOffImage;
                        DrawIconImage(g, iconImage, iconRectangle, rowBgColor);
                    }
                }
            }
            
            // if has children draw caret for expanding/contracting
            if (itemHasChildren)
            {
                // Example: a top-level row in a manager that is not a sub-slide model gives 129 +
                // 0 + 5 = 134, inside the hit area [129, 164).
                var indentXOffset = A11yOffset + GetGroupIndentXOffset(child);
                var arrowPoint = new Point(indentXOffset + (IconOutlineDimensions/2 - 4), itemRect.Top + (itemRect.Height - 8)/2);
                DrawGroupCaret(g, arrowPoint, child.ChildrenCollapsed);
            }

            string displayName = IsTimeManagerController(child) ? Resources.BaseLayerObjects : child.TimelineRowDisplayName;
            if (string.IsNullOrEmpty(displayName) || TimelineService.PanelWidth < TimelineService.MinPanelWidth)
            {
                return;
            }

            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            FontStyle fs = FontStyle.Regular;
            if (itemHasChildren && !child.ChildrenCollapsed)
            {
                fs |= FontStyle.Italic;
            }

            using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 12f, fs, GraphicsUnit.Pixel))
            {
                gdi32.DrawText(g, displayName, font, MetroTheme.ColorTable.TimelineLabelTextColor, GetLabelRectangle(child, itemRect), DrawTextFlags.Top | DrawTextFlags.NoPrefix | DrawTextFlags.VerticalCenter | DrawTextFlags.EndEllipsis | DrawTextFlags.Left);
            }
        }

        /// <summary>
        /// Label spans from the leading offset plus the group indent to 3 pixels short of the panel
        /// edge, over the full row height.
        /// </summary>
        protected virtual Rectangle GetLabelRectangle(ITime child, Rectangle rowRect)
        {
            var leadingOffset = GetLayerNameLabelLeadingOffset(child) + GetGroupIndentXOffset(child);
            return new Rectangle(leadingOffset, rowRect.Top, TimelineService.PanelWidth - leadingOffset - RightMargin, rowRect.Height);
        }

        private Rectangle PanelHeaderRectangle => new Rectangle(0, 0, TimelineService.PanelWidth, TimelineService.RulerHeight - 1);

        /// <summary>
        /// White fill and a one-pixel outline within the target box; the image is drawn at its own
        /// size, centred: an 18-pixel box with a 16-pixel image is offset by 1.
        /// </summary>
        private void DrawIconImage(Graphics g, Image iconImage, Rectangle targetRect, bool rowSelected)
        {
            //Adjust the rectangle to account for the border lines added in.
            var r = targetRect;
            r.Width -= 1;
            r.Height -= 1;
            using (Brush fillBrush = new SolidBrush(Color.White))
            {
                g.FillRectangle(fillBrush, r);
            }

            using (Pen outlinePen = new Pen(rowSelected ? MetroTheme.ColorTable.TimelineIconOutlineSelected : MetroTheme.ColorTable.TimelineIconOutline))
            {
                g.DrawRectangle(outlinePen, r);
            }

            if (iconImage == null)
            {
                return;
            }

            var drawIconRect = targetRect;
            drawIconRect.Width = iconImage.Width;
            drawIconRect.Height = iconImage.Height;

            drawIconRect.Offset((targetRect.Width - drawIconRect.Width) / 2,  (targetRect.Height - drawIconRect.Height) / 2);
            g.DrawImage(iconImage, drawIconRect);
        }

        /// <summary>
        /// Header icons are bottom-aligned in the ruler row. Example: RulerHeight 30 gives a header
        /// bottom of 29, so y = 29 - 4 - 18 = 7 at x 27; the lock and accessibility icons follow at
        /// 62 and 97, lining up with the row columns.
        /// </summary>
        private Rectangle VisibilityHeaderIconRectangle
        {
            get
            {
                var headerRect = PanelHeaderRectangle;
                return new Rectangle(headerRect.Left + IconStripLeftXOffset, headerRect.Bottom - HeaderIconBottomMargin - IconOutlineDimensions, IconOutlineDimensions, IconOutlineDimensions);
            }
        }

        private Rectangle LockHeaderIconRectangle
        {
            get
            {
                Rectangle visibilityIconHeaderRectangle = VisibilityHeaderIconRectangle;
                visibilityIconHeaderRectangle.Offset(IconSpacingAndOutline, 0);
                return visibilityIconHeaderRectangle;
            }
        }

        private Rectangle AccessibilityHeaderIconRectangle
        {
            get
            {
                Rectangle lockIconHeaderRectangle = LockHeaderIconRectangle;
                lockIconHeaderRectangle.Offset(IconSpacingAndOutline, 0);
                return lockIconHeaderRectangle;
            }
        }

        /// <summary>
        /// Order: background, left border and vertical divider, row dividers and rows, then the
        /// header is filled over anything scrolled above it, followed by the header icons and
        /// borders. The timing image and time-manager name are drawn only when the Timeline shows
        /// the name.
        /// </summary>
        private void DrawPanel(PaintLayeredEventArgs e)
        {
            if (TimelineService.TimeManager == null)
            {
                return;
            }

            if (Width <= 0 || Height <= 0)
            {
                return;
            }

            var g = e.Graphics;
            var panelRect = GetPanelRect();
            if (!TimelineService.ValidateRectangleWidthHeight(panelRect))
            {
                return;
            }

            Painter.PaintAppBackground(e.Graphics, FindForm(), this);
            FloatablePanelBorderRenderer.DrawLeftBorder(g, this);
            using (Pen p = new Pen(MetroTheme.ColorTable.TimelineDividerLineColor))
            {
                e.Graphics.DrawLine(p, TimelineService.PanelWidth, PanelHeaderRectangle.Height, TimelineService.PanelWidth, ClientRectangle.Height);
            }

            DrawLayerDividingLines(g, 0, panelRect.Width, true);

            DrawPanelRows(g, TimelineService.TimeManager);

            //Paint the panel background.
            using (SolidBrush b = new SolidBrush(MetroTheme.ColorTable.TimelineHeaderBackground))
            {
                e.Graphics.FillRectangle(b, PanelHeaderRectangle);
            }
            DrawPanelIcons(e.Graphics);

            //Paint the panel borders.
            FloatablePanelBorderRenderer.DrawLeftBorder(e.Graphics, this, PanelHeaderRectangle);
            using (Pen p = new Pen(MetroTheme.ColorTable.TimelineHeaderDividerLineColor))
            {
                e.Graphics.DrawLine(p, TimelineService.PanelWidth, 0, TimelineService.PanelWidth, PanelHeaderRectangle.Height);
            }

            if (!timeline.ShowTimeManagerName)
                return;

            g.DrawImage(timingImage, 5, 5, 16, 16);
            using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 8f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                Rectangle textRect = new Rectangle(26, 2, TimelineService.PanelWidth - 50, 23);
                gdi32.DrawText(g, TimelineService.TimeManager.Name, font, Color.FromArgb(83, 84, 89), textRect, DrawTextFlags.Top | DrawTextFlags.Left | DrawTextFlags.NoPrefix | DrawTextFlags.VerticalCenter | DrawTextFlags.EndEllipsis);
            }
        }

        /// <summary>
        /// Full-height rectangle of the left panel, used to hide the playhead and line when they
        /// lie over it.
        /// </summary>
        private Rectangle GetPanelRect()
        {
            return new Rectangle(0, 0, TimelineService.PanelWidth, DisplayRectangle.Height);
        }

        /// <summary>
        /// Header icons always use the "on" images, whatever the items' current state.
        /// </summary>
        private void DrawPanelIcons(Graphics g)
        {
            if (!SupportsShowAndLockAll) return;
            DrawIconImage(g, visibilityOnImage, VisibilityHeaderIconRectangle, false);
            DrawIconImage(g, lockedOnImage, LockHeaderIconRectangle, false);
            DrawIconImage(g, accessibilityOnImage, AccessibilityHeaderIconRectangle, false);
        }

        /// <summary>
        /// r is in content pixels, like WorkingArea. Nothing moves when r overlaps the working area
        /// shrunk by 5 pixels on each side. Otherwise the vertical bar aligns r's bottom (plus
        /// ruler height) with the client bottom or its top with the view top, and the horizontal
        /// bar puts r's left edge at the left when r is off to the left or wider than the view, or
        /// aligns its right edge with the right.
        /// </summary>
        internal void ScrollTo(Rectangle r)
        {
            Rectangle work = WorkingArea;

            var vScroll = timeline.vScrollBar;
            if (vScroll == null) return;
            var hScroll = timeline.hScrollBar;
            if (hScroll == null) return;

            Rectangle working = work;
            working.Inflate(-5, -5);
            if (r.IntersectsWith(working))
                return;

            if (vScroll.Enabled)
            {
                //only adjust if its visible
                var v = vScroll.Value;
                if (r.Bottom + TimelineService.RulerHeight > working.Bottom)
                    v = r.Bottom + TimelineService.RulerHeight - ClientRectangle.Height;
                else if (r.Top < working.Top)
                    v = r.Top;
                MathEx.Constrain(ref v, vScroll.Minimum, vScroll.Maximum);
                vScroll.Value = v;
            }

            if (hScroll.Enabled)
            {
                //only adjust if its visible
                var v = hScroll.Value;
                if (r.Left < working.Left || (r.Width > working.Width))
                    v = r.Left;
                else if (r.Right > working.Right)
                    v = r.Right - work.Width;
                v = Math.Max(v, 0);
                MathEx.Constrain(ref v, hScroll.Minimum, hScroll.Maximum);
                hScroll.Value = v;
            }

            InvalidateScrollBars();
        }

        /// <summary>
        /// Only when the vertical bar is enabled; a disabled bar is already at 0.
        /// </summary>
        public void ScrollToTop()
        {
            if (!timeline.vScrollBar.Enabled)
            {
                return;
            }

            timeline.vScrollBar.Value = timeline.vScrollBar.Minimum;
            Invalidate();
        }

        /// <summary>
        /// Scrolls so the last row meets the bottom, the same limit used by the wheel and by
        /// UpdateScrollBars.
        /// </summary>
        public void ScrollToBottom()
        {
            if (!timeline.vScrollBar.Enabled)
            {
                return;
            }

            var maxScrollBarHeight = Math.Max(timeline.vScrollBar.Maximum - (ClientRectangle.Height - (TimelineService.HeaderHeight + 1)), 0);
            timeline.vScrollBar.Value = maxScrollBarHeight;
            Invalidate();
        }

        /// <summary>
        /// Centres the playhead in the cell area when the horizontal bar is enabled: a playhead
        /// pixel of 2000 in a 1000-pixel view gives 1500, limited to Maximum minus the view width.
        /// </summary>
        public void ScrollToPlayhead()
        {
            var scrollBar = timeline.hScrollBar;
            if (scrollBar != null && scrollBar.Enabled)
            {
                var adjustTimeline = GetNextHScrollBarPositionForPlayheadTracking(WorkingArea, scrollBar);
                scrollBar.Value = adjustTimeline;
            }

            InvalidateScrollBars();
        }

        /// <summary>
        /// A negative view width, from a client narrower than the panel, returns the bar's Minimum.
        /// </summary>
        private int GetNextHScrollBarPositionForPlayheadTracking(Rectangle workingArea, MetroScrollBar scrollBar)
        {
            if (workingArea.Width < 0)
            {
                return scrollBar.Minimum;
            }

            int valueX = TimelineService.TimeToPixel(TimelineService.CurrentTime) - (workingArea.Width / 2);
            MathEx.Constrain(ref valueX, scrollBar.Minimum, scrollBar.Maximum - workingArea.Width);
            return valueX;
        }

        /// <summary>
        /// Puts the given time at the left edge of the cell area, limited like playhead tracking.
        /// </summary>
        public void ScrollToTime(int timeMs)
        {
            var scrollBar = timeline.hScrollBar;
            if (scrollBar != null && scrollBar.Enabled)
            {
                var timePixels = TimelineService.TimeToPixel(timeMs);
                MathEx.Constrain(ref timePixels, scrollBar.Minimum, scrollBar.Maximum - WorkingArea.Width);
                scrollBar.Value = timePixels;
            }
        }

        /// <summary>
        /// Unselected layers are not scrolled to, matching the selection handler.
        /// </summary>
        public void ScrollIntoView(Layer layer)
        {
            if (layer == null || !layer.Selected)
            {
                return;
            }

            Rectangle r = Rectangle.Truncate(layer.Location);
            ScrollTo(r);
        }

        protected override void OnPaintRubberBand(PaintLayeredEventArgs e)
        {
        }

        /// <summary>
        /// For each item whose row is not hidden under a collapsed group, only the last context is
        /// checked. The limit is seconds minus one interval for show-until-end contexts and seconds
        /// minus the duration otherwise. A drag start beyond the limit is pulled back to it, but
        /// not before the time taken by earlier contexts. Example: seconds 10000 and duration 3000
        /// give 7000, so a start of 8000 becomes 7000, or 7500 when earlier contexts take 7500.
        /// </summary>
        public void ConstrainLayers(int seconds)
        {
            foreach (ITime t in TimelineService.TimeManager.GetChildrenAsITimeSkippingCollapsedChildren())
            {
                //get the last ITimeLayerContext from the Time. If the Time is at the end of the timeline
                ITimeLayerContext context = t.TimeLayerContexts.AsReadOnly().LastOrDefault();
                if (context != null)
                {
                    int limit;
                    if (context.ShowUntilEnd)
                    {
                        // Never allow an implicit layer to span beyond the end.
                        limit = seconds - TimelineService.Interval;
                    }
                    else
                    {
                        limit = seconds - context.Duration;
                    }
                    if (context.CachedDragStartTime > limit)
                    {
                        limit = Math.Max(limit, context.TotalTimeLayerContextTimeBefore);
                        context.SetStartTime(limit, true);
                    }
                }
            }
        }

        /// <summary>
        /// -1 means keep the current zoom; any other value is applied through the service first.
        /// Scroll bars and every layer then take the current interval and cell width.
        /// </summary>
        internal void OnZoomChanged(int zoomValue = -1)
        {
            if (zoomValue != -1)
                TimelineService.Zoom(zoomValue);
            timeline.InvalidateScrollBars();

            foreach (Layer l in Layers)
                ((TimeLayer) l).OnZoomChanged(TimelineService.Interval, TimelineService.CellWidth);
        }

        /// <summary>
        /// Returns a new empty list when there are no layers.
        /// </summary>
        public List<TimeLayer> VisibleSelectedTimeLayers
        {
            get
            {
                if (Layers == null)
                    return new List<TimeLayer>();
                return Layers.VisibleSelectedTimeLayers;
            }
        }

        /// <summary>
        /// One timing update covers all visible selected layers; layers that do not support
        /// always-show are skipped, and the update is ended even when a setter throws.
        /// </summary>
        public void UpdateAlwaysShowForSelected(bool value)
        {
            var alwaysShowUpdate = TimelineService.TimeManager.BeginTimingUpdate(Resources.UpdateAlwaysShow, true);
            try
            {
                Layers.VisibleSelectedTimeLayers.ForEach((item) =>
                {
                    if (item.SupportsAlwaysShow)
                    {
                        item.AlwaysShow = value;
                    }
                });
            }
            finally
            {
                if (alwaysShowUpdate != null)
                {
                    TimelineService.TimeManager.EndTimingUpdate(alwaysShowUpdate);
                }
            }
        }

        /// <summary>
        /// Same pattern as UpdateAlwaysShowForSelected, for show-until-end.
        /// </summary>
        public void UpdateShowUntilEndForSelected(bool value)
        {
            var showUntilEndUpdate = TimelineService.TimeManager.BeginTimingUpdate(Resources.UpdateShowUntilEnd, true);
            try
            {
                Layers.VisibleSelectedTimeLayers.ForEach((item) =>
                {
                    if (item.SupportsShowUntilEnd)
                    {
                        item.ShowUntilEnd = value;
                    }
                });
            }
            finally
            {
                if (showUntilEndUpdate != null)
                {
                    TimelineService.TimeManager.EndTimingUpdate(showUntilEndUpdate);
                }
            }
        }

        /// <summary>
        /// Same eligibility as the accessibility hit test: settable, not background, not hidden;
        /// the header toggle uses it both for its any-hidden test and for its targets.
        /// </summary>
        private bool CanSetVisibleToAccessibilityTools(ITime child)
        {
            return child.CanSetVisibleToAccessibilityTools && !IsBackgroundShape(child) && !child.Hidden;
        }
    }
}
