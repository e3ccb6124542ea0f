/*
 * Turns one mouse gesture on a timeline table into a single drag operation and applies its effects
 * through the press, the moves and the release. The constructor only stores the table and the
 * mouse-down arguments. Initialize must run before any Process method: it builds the layer drag
 * cache, classifies the press by hit testing screen regions in a fixed order, and, for row
 * toggles, captures the rows a bulk change applies to. ProcessMouseDown, ProcessMouseMove and
 * ProcessMouseUp each switch on the stored DragOperation and share state set earlier in the
 * gesture: ChildrenAtPosition, PlayheadAtMouseDown, the cue point index and value,
 * CommitDescription and DockChanged. Release always hands CommitDescription to the layer model
 * update.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View.Layers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommonResources = Zaldaren.Resources.Properties.Resources;
using TimelineResources = Zaldaren.Timeline.Properties.Resources;

namespace Zaldaren.Timeline.View
{
    /// <summary>
    /// Subclasses can change hit testing and end-time dragging through the virtual members:
    /// IsPlayheadDragOperation, GetFixedPanelOperation, BuildDragCache, StartEndTimeDragging,
    /// StopEndTimeDragging, UpdateEndTime, SnapToGrid and GetCommitDescription.
    /// </summary>
    public class TimelineDragContext
    {
        /// <summary>
        /// If the panel is at least this wide, a click in a row past the accessibility toggle area
        /// counts as a layer heading click. Narrower panels fall through to the playhead line test.
        /// </summary>
        private const int MinPanelTextWidth = 115;
        /// <summary>
        /// Pulls the panel's right edge in by 4 pixels for row hit tests. With PanelWidth 200, any
        /// x of 196 or more is treated as outside the row panel.
        /// </summary>
        private const int MousePanelWidthOffset = -4;

        /// <summary>
        /// Classifies nothing and hit tests nothing; DragOperation stays None until Initialize
        /// runs.
        /// </summary>
        public TimelineDragContext(TimelineTable timeline, MouseEventArgs mouseDownArgs)
        {
            Timeline = timeline;
            this.MouseDownArgs = mouseDownArgs;
            DockChanged = false;
        }

        /// <summary>
        /// The order matters: GetDragOperation is the only method that fills ChildrenAtPosition,
        /// and CapturePanelToggleBulkTargets reads both that list and DragOperation.
        /// </summary>
        public void Initialize()
        {
            BuildDragCache(Timeline);
            DragOperation = GetDragOperation(Timeline, MouseDownArgs);
            CapturePanelToggleBulkTargets();
        }

        /// <summary>
        /// Compares by equality, not by flag bits, so a value with several flags combined returns
        /// false.
        /// </summary>
        internal static bool IsPanelToggleOperation(DragOperations op)
        {
            return op == DragOperations.Lock
                   || op == DragOperations.Unlock
                   || op == DragOperations.Hide
                   || op == DragOperations.Show
                   || op == DragOperations.HideFromAccessibilityTools
                   || op == DragOperations.ShowToAccessibilityTools;
        }

        /// <summary>
        /// Clears both fields first so that every early return leaves them matching the current
        /// operation. A bulk list is kept only when more than one row is targeted. With a one-row
        /// selection the field stays null, and moves then use per-row hit testing.
        /// </summary>
        private void CapturePanelToggleBulkTargets()
        {
            panelToggleBulkTargets = null;
            panelToggleHitTestRow = null;

            if (!IsPanelToggleOperation(DragOperation))
            {
                return;
            }

            if (ChildrenAtPosition == null || ChildrenAtPosition?.Count == 0)
            {
                return;
            }

            // `ChildrenAtPosition[0]` is the row at the click Y.
            if (ChildrenAtPosition != null) panelToggleHitTestRow = ChildrenAtPosition[0];

            // Null when the clicked row is not in the selection; a list of one row is also dropped
            // by the Count > 1 test.
            var bulk = GetBulkPanelToggleTargets();

            if (bulk?.Count > 1)
            {
                panelToggleBulkTargets = new ReadOnlyCollection<ITime>(bulk);
            }
        }

        /// <summary>
        /// Returns the selected rows, skipping collapsed children, with duplicates removed through
        /// a HashSet. It does this only when the clicked row belongs to the selection; otherwise it
        /// returns null so the click affects just the rows at the click.
        /// </summary>
        private List<ITime> GetBulkPanelToggleTargets()
        {
            ITime rowAtClick = ChildrenAtPosition[0];

            var selectedChronological =
                TimelineService.TimeManager.GetSelectedChildrenAsITimeSkippingCollapsedChildren();

            if (!selectedChronological.Contains(rowAtClick))
            {
                // Clicked row is not part of selection. Single-row path.
                return null;
            }

            return new HashSet<ITime>(selectedChronological).ToList();
        }

        /// <summary>
        /// Returns an empty array when no row was hit. Otherwise it returns the captured bulk list,
        /// or else every item at the click Y, which may be more than one.
        /// </summary>
        private IReadOnlyList<ITime> GetPanelToggleTargets()
        {
            if (ChildrenAtPosition == null || ChildrenAtPosition.Count == 0)
            {
                return Array.Empty<ITime>();
            }

            return panelToggleBulkTargets ?? ChildrenAtPosition.ToArray();
        }

        /// <summary>
        /// The first matching region wins, so the order of tests sets the priority. Example with
        /// PanelWidth 200 and RulerHeight 30: Rectangle.Contains excludes the right and bottom
        /// edges, so Undock covers x 0..193 and y 0..28, and Size covers x 195..199. Pixel 194
        /// falls in neither and goes on to the later tests.
        /// </summary>
        private DragOperations GetDragOperation(TimelineTable timeline, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return DragOperations.RightClick;
            }

            var undockRect = new Rectangle(0, 0, TimelineService.PanelWidth - 6, TimelineService.RulerHeight - 1);

            if (undockRect.Contains(e.X, e.Y))
            {
                return DragOperations.Undock;
            }

            var sizeRect = new Rectangle(TimelineService.PanelWidth - 5, 0, 5, TimelineService.RulerHeight - 1);

            if (sizeRect.Contains(e.X, e.Y))
            {
                return DragOperations.Size;
            }

            // End-time dragging is tested before the selection and ruler checks, and only when the
            // table's SupportedDragTypes mask includes EndTime.
            if (IsMouseOverEndTimeIndicator(timeline, e.Location) && IsDragTypeSupported(timeline, DragOperations.EndTime))
            {
                return DragOperations.EndTime;
            }

            // With a time selection, a press below the ruler and right of the panel can only grab
            // a selection edge. Any other point there returns None, so the later playhead line
            // test is not reached.
            if (TimelineService.TimeManager.HasSelection && e.Y > TimelineService.RulerHeight && e.X > TimelineService.PanelWidth)
            {
                // Edge position is panel width plus the time in pixels plus the horizontal scroll
                // offset. For example, 200 + 150 + (-40) gives an edge at x 310.
                int startLinePos = TimelineService.PanelWidth
                                   + TimelineService.TimeToPixel(TimelineService.TimeManager.SelectionStart)
                                   + timeline.TimeLayerScrollOffset.X;
                int endLinePos = TimelineService.PanelWidth
                                 + TimelineService.TimeToPixel(TimelineService.TimeManager.SelectionEnd)
                                 + timeline.TimeLayerScrollOffset.X;

                if (IsOverLine(e.X, startLinePos))
                {
                    return DragOperations.StartSelection;
                }

                if (IsOverLine(e.X, endLinePos))
                {
                    return DragOperations.EndSelection;
                }

                return DragOperations.None;
            }

            // Ruler band, with both ends inclusive. The last fallback returns Playhead without
            // checking SupportedDragTypes, so any press in the ruler moves the playhead.
            if (e.Y >= 0 && e.Y <= TimelineService.RulerHeight)
            {
                if (IsPlayheadDragOperation(e.Location, timeline) && IsDragTypeSupported(timeline, DragOperations.Playhead))
                {
                    return DragOperations.Playhead;
                }

                if (IsTimelineCuePointDragOperation(e.Location, timeline) && IsDragTypeSupported(timeline, DragOperations.CuePoint))
                {
                    return DragOperations.CuePoint;
                }

                return DragOperations.Playhead;
            }

            // The header band and the strip right of the panel edge only allow grabbing the
            // playhead line.
            if (e.Y <= TimelineService.HeaderHeight || e.X >= TimelineService.PanelWidth + MousePanelWidthOffset)
            {
                return IsOverPlayheadLine(timeline, e.X) ? DragOperations.Playhead : DragOperations.None;
            }

            // Rows are looked up at the scroll-adjusted Y. Every earlier return leaves
            // ChildrenAtPosition null.
            Point mouse = timeline.GetScrollAdjustedMousePosition(e.X, e.Y);
            ChildrenAtPosition = TimelineService.TimeManager.GetChildrenAtPosition(mouse.Y);

            if (ChildrenAtPosition.Count == 0)
            {
                return DragOperations.None;
            }

            // A subclass's fixed panel operation takes precedence over all built-in row hit tests.
            if (GetFixedPanelOperation(out DragOperations fixedOperation))
            {
                return fixedOperation;
            }

            ITime row = ChildrenAtPosition[0];

            // The leftmost 27 pixels of a row count as its heading.
            if (e.X < 27)
            {
                return DragOperations.LayerHeading;
            }

            if (timeline.HitTestTimelinePanelGroupCaret(e.X, row))
            {
                return DragOperations.Group;
            }

            // The operation is the opposite of the clicked row's current state. A drag then sets
            // every swept row to that same value instead of flipping each row.
            if (timeline.HitTestTimelinePanelVisibilityToggle(e.X, row))
            {
                return row.Hidden ? DragOperations.Show : DragOperations.Hide;
            }

            if (timeline.HitTestTimelinePanelLockToggle(e.X, row))
            {
                return row.Locked ? DragOperations.Unlock : DragOperations.Lock;
            }

            // The accessibility toggle is tested only left of 129 plus the row's group indent.
            // With an indent of 16 the limit is 145, and a click left of it that misses the toggle
            // counts as a heading click.
            int accessibilityToggleLimit = 129 + timeline.GetGroupIndentXOffset(row);

            if (e.X < accessibilityToggleLimit)
            {
                if (timeline.HitTestTimelinePanelAccessibilityToolsToggle(e.X, row))
                {
                    return row.VisibleToAccessibilityTools
                        ? DragOperations.HideFromAccessibilityTools
                        : DragOperations.ShowToAccessibilityTools;
                }

                return DragOperations.LayerHeading;
            }

            if (TimelineService.PanelWidth >= MinPanelTextWidth)
            {
                return DragOperations.LayerHeading;
            }

            return IsOverPlayheadLine(timeline, e.X) ? DragOperations.Playhead : DragOperations.None;
        }

        /// <summary>
        /// Scans the cue points in order and takes the first whose line is within 5 pixels. A cue
        /// point painted at the current time is skipped. The index and time are recorded so the
        /// release can tell whether the marker moved.
        /// </summary>
        private bool IsTimelineCuePointDragOperation(Point mouseLocation, TimelineTable timeline)
        {
            var cuePoints = TimelineService.TimeManager.TimelineCuePoints.AsReadOnly();

            for (int i = 0; i < cuePoints.Count; i++)
            {
                int paintTime = cuePoints[i].PaintTime;
                int linePos = TimelineService.PanelWidth
                              + TimelineService.TimeToPixel(paintTime)
                              + timeline.TimeLayerScrollOffset.X;

                // Inclusive band: a line at x 300 accepts 295..305.
                if (mouseLocation.X >= linePos - 5 && mouseLocation.X <= linePos + 5
                    && paintTime != TimelineService.TimeManager.CurrentTime)
                {
                    CuePointIndex = i;
                    CuePointValue = paintTime;
                    return true;
                }
            }

            return false;
        }

        protected virtual bool IsPlayheadDragOperation(Point mouseLocation, TimelineTable timeline)
        {
            return timeline.PlayheadBounds.Contains(mouseLocation);
        }

        /// <summary>
        /// The default reports no fixed operation, so the built-in row tests run.
        /// </summary>
        protected virtual bool GetFixedPanelOperation(out DragOperations dragoperation)
        {
            dragoperation = DragOperations.None;
            return false;
        }

        protected virtual void BuildDragCache(TimelineTable timeline)
        {
            timeline.Layers.BuildDragCache();
        }

        /// <summary>
        /// Each operation is one bit so a table's SupportedDragTypes can act as a mask. All sets
        /// all 32 bits.
        /// </summary>
        [Flags]
        public enum DragOperations : uint
        {
            None = 0,
            Lock = 0x1,
            Unlock = 0x2,
            Hide = 0x4,
            Show = 0x8,
            Size = 0x10,
            EndTime = 0x20,
            Playhead = 0x40,
            StartSelection = 0x80,
            EndSelection = 0x100,
            Undock = 0x200,
            CuePoint = 0x400,
            Group = 0x800,
            LayerHeading = 0x1000,
            CuePointNoSelection = 0x2000,
            RightClick = 0x4000,
            HideFromAccessibilityTools = 0x8000,
            ShowToAccessibilityTools = 0x10000,
            All = 0xFFFFFFFF
        }

        /// <summary>
        /// Set when end-time or cue point dragging starts, and passed to the layer model update on
        /// release; otherwise it stays null.
        /// </summary>
        protected string CommitDescription { get; private set; }
        private MouseEventArgs MouseDownArgs { get; }
        private TimelineTable Timeline { get; }
        /// <summary>
        /// Non-null only when a row toggle was pressed on a selected row and the selection held
        /// more than one row.
        /// </summary>
        private IReadOnlyList<ITime> panelToggleBulkTargets;
        /// <summary>
        /// The row under the original click. Bulk moves test the toggle column against this fixed
        /// row rather than the row under the pointer.
        /// </summary>
        private ITime panelToggleHitTestRow;

        public ITimelineService TimelineService => TimelineContext.TimelineService;

        public DragOperations DragOperation { get; set; }

        public bool DockChanged { get; set; }

        /// <summary>
        /// Null until GetDragOperation reaches the row lookup; the first item is the row at the
        /// click Y.
        /// </summary>
        public IList<ITime> ChildrenAtPosition { get; private set; }

        public ITime ClickedRow
        {
            get
            {
                if (ChildrenAtPosition != null && ChildrenAtPosition.Count > 0)
                {
                    return ChildrenAtPosition[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Anchor time recorded at press by the playhead and selection-edge operations. Playhead
        /// moves select the range from this time to the pointer.
        /// </summary>
        public int PlayheadAtMouseDown { get; private set; }

        /// <summary>
        /// Raw client coordinates of the press, not scroll adjusted; undock compares moves against
        /// them.
        /// </summary>
        public Point MouseAtClick => new Point(MouseDownArgs.X, MouseDownArgs.Y);

        public int CuePointValue { get; set; }
        public int CuePointIndex { get; set; }

        /// <summary>
        /// The playhead handle takes priority over the end-time line. The line accepts a band of 3
        /// pixels on each side of the painted end time.
        /// </summary>
        private bool IsMouseOverEndTimeIndicator(TimelineTable timeline, Point mouseLocation)
        {
            if (TimelineService.TimeManager == null)
            {
                return false;
            }

            if (IsPlayheadDragOperation(mouseLocation, timeline))
            {
                return false;
            }
            int linePos = TimelineService.PanelWidth
                          + TimelineService.TimeToPixel(TimelineService.PaintedEndTime)
                          + timeline.ScrollPosition.X;
            return mouseLocation.X >= linePos - 3 && mouseLocation.X <= linePos + 3;
        }

        internal static bool IsOverPlayheadLine(TimelineTable timeline, int mouseX)
        {
            int playheadLinePos = TimelineContext.TimelineService.PanelWidth
                                  + TimelineContext.TimelineService.TimeToPixel(
                                      TimelineContext.TimelineService.TimeManager.CurrentTime)
                                  + timeline.TimeLayerScrollOffset.X;

            return IsOverLine(mouseX, playheadLinePos);
        }

        /// <summary>
        /// Inclusive 7-pixel band: a line at x 300 accepts 297..303.
        /// </summary>
        internal static bool IsOverLine(int mouseX, int lineX)
        {
            return mouseX >= lineX - 3 && mouseX <= lineX + 3;
        }

        /// <summary>
        /// Every bit of dragType must be present in the mask. None always passes because masking
        /// with 0 yields 0.
        /// </summary>
        private static bool IsDragTypeSupported(TimelineTable timeline, DragOperations dragType)
        {
            return (timeline.SupportedDragTypes & dragType) == dragType;
        }

        /// <summary>
        /// Row toggles take effect at the press itself; the following moves only extend them to
        /// more rows. Undock, CuePoint and RightClick do nothing at press time.
        /// </summary>
        internal void ProcessMouseDown()
        {
            switch (DragOperation)
            {
                case DragOperations.Lock:
                    LockChildrenAtPosition();
                    break;
                case DragOperations.Unlock:
                    UnlockChildrenAtPosition();
                    break;
                case DragOperations.Hide:
                    HideChildrenAtPosition();
                    break;
                case DragOperations.Show:
                    ShowChildrenAtPosition();
                    break;
                case DragOperations.HideFromAccessibilityTools:
                    SetChildrenVisibleToAccessibilityToolsAtPosition(false);
                    break;
                case DragOperations.ShowToAccessibilityTools:
                    SetChildrenVisibleToAccessibilityToolsAtPosition(true);
                    break;
                case DragOperations.Size:
                    Timeline.Layers.ClearSelection(TimeSelectionReason.MouseDown);
                    break;
                case DragOperations.EndTime:
                {
                    // Pixel offset from time zero. For example, X 450, PanelWidth 200 and
                    // ScrollPosition.X -50 give 300.
                    int timepx = MouseDownArgs.X - TimelineService.PanelWidth - Timeline.ScrollPosition.X;
                    StartEndTimeDragging(timepx);
                    break;
                }
                case DragOperations.Playhead:
                    UpdatePlayhead();
                    break;
                case DragOperations.StartSelection:
                    UpdateStartSelection();
                    break;
                case DragOperations.EndSelection:
                    UpdateEndSelection();
                    break;
                case DragOperations.Group:
                    ToggleExpandGroup();
                    break;
                case DragOperations.LayerHeading:
                    ProcessLayerHeadingClick();
                    break;
                case DragOperations.None:
                    CancelTimelineCuePointSelection();
                    break;
            }
        }

        internal void LockChildrenAtPosition()
        {
            LockChildrenAtPosition(true);
        }

        internal void UnlockChildrenAtPosition()
        {
            LockChildrenAtPosition(false);
        }

        /// <summary>
        /// Background shapes and rows that cannot lock are skipped inside the action, but they are
        /// still counted as targets.
        /// </summary>
        private void LockChildrenAtPosition(bool locked)
        {
            ApplyPanelToggleToTargets(
                item =>
                {
                    if (!Timeline.IsBackgroundShape(item) && item.CanLock)
                    {
                        item.Locked = locked;
                    }
                },
                CommonResources.LockChange);
        }

        internal void HideChildrenAtPosition()
        {
            HideChildrenAtPosition(true);
        }

        internal void ShowChildrenAtPosition()
        {
            HideChildrenAtPosition(false);
        }

        private void HideChildrenAtPosition(bool hidden)
        {
            ApplyPanelToggleToTargets(
                item =>
                {
                    if (item.CanHide)
                    {
                        item.Hidden = hidden;
                    }
                },
                CommonResources.HiddenChange);
        }

        /// <summary>
        /// The returned count is the number of targets, including rows the action skipped.
        /// Telemetry labels the change "bulk" for more than one target and "row" otherwise, and is
        /// not sent when nothing was targeted.
        /// </summary>
        private void SetChildrenVisibleToAccessibilityToolsAtPosition(bool visibleToAccessibilityTools)
        {
            int cleared = ApplyPanelToggleToTargets(
                item =>
                {
                    if (!Timeline.IsBackgroundShape(item) && item.CanSetVisibleToAccessibilityTools && !item.Hidden)
                    {
                        item.VisibleToAccessibilityTools = visibleToAccessibilityTools;
                    }
                },
                CommonResources.VisibleToAccessibilityToolsChange);

            if (cleared == 0)
            {
                return;
            }

            TimelineTable.TrackAccVisibilityTimelineToggle(cleared, cleared > 1 ? "bulk" : "row");
        }

        /// <summary>
        /// A single row is changed without an undo group. Several rows are changed inside one undo
        /// group opened in a using block, so the group is closed even if an action throws. Returns
        /// the number of targets.
        /// </summary>
        private int ApplyPanelToggleToTargets(Action<ITime> applyAction, string undoGroupDescription)
        {
            var rows = GetPanelToggleTargets();

            if (rows.Count == 0)
            {
                return 0;
            }

            if (rows.Count == 1)
            {
                applyAction(rows[0]);
                return 1;
            }

            using (TimelineService.TimeManager.UndoManager.BeginUndoGrouping(undoGroupDescription))
            {
                foreach (ITime t in rows)
                {
                    applyAction(t);
                }
            }

            return rows.Count;
        }

        /// <summary>
        /// ClosestCell maps the press to a time cell. That time becomes both the current time and
        /// the anchor for later moves.
        /// </summary>
        internal void UpdatePlayhead()
        {
            // Calculate the time where the user clicked
            int playheadTime = Timeline.ClosestCell(MouseDownArgs);

            // Set our current playhead
            TimelineService.SetCurrentTime(playheadTime);

            PlayheadAtMouseDown = playheadTime;
        }

        /// <summary>
        /// The anchor comes from the press, but the current time jumps to the existing selection
        /// start. ClearSelection clears the layer selection, not the time range.
        /// </summary>
        internal void UpdateStartSelection()
        {
            var playheadTime = Timeline.ClosestCell(MouseDownArgs);
            PlayheadAtMouseDown = playheadTime;
            Timeline.Layers.ClearSelection(TimeSelectionReason.MouseDown);
            TimelineService.SetCurrentTime(TimelineService.TimeManager.SelectionStart);
        }

        internal void UpdateEndSelection()
        {
            var playheadTime = Timeline.ClosestCell(MouseDownArgs);
            PlayheadAtMouseDown = playheadTime;
            Timeline.Layers.ClearSelection(TimeSelectionReason.MouseDown);
            TimelineService.SetCurrentTime(TimelineService.TimeManager.SelectionEnd);
        }

        /// <summary>
        /// Casts every row at the position to ITimeManager, so a row not implementing it throws.
        /// Each row that has children flips its collapsed state. The group is reloaded only if the
        /// first row has children.
        /// </summary>
        internal void ToggleExpandGroup()
        {
            if (ChildrenAtPosition is { Count: > 0 })
            {
                foreach (ITime t in ChildrenAtPosition)
                {
                    var manager = (ITimeManager)t;
                    if (manager.HasChildren)
                    {
                        manager.ChildrenCollapsed = !manager.ChildrenCollapsed;
                    }
                }

                if (((ITimeManager)ChildrenAtPosition[0]).HasChildren)
                {
                    Timeline.ReloadGroup();
                }
            }
        }

        /// <summary>
        /// Clears the layer selection, then selects every layer linked to the clicked row. A double
        /// click either toggles collapse, when the row is the time manager controller itself, or
        /// starts renaming the row.
        /// </summary>
        internal void ProcessLayerHeadingClick()
        {
            Timeline.Layers.ClearSelection(TimeSelectionReason.MouseDown);

            if (ClickedRow != null)
            {
                foreach (ITimeLayerContext t in ClickedRow.TimeLayerContexts)
                {
                    t.Layer.Select(TimeSelectionReason.MouseDown);
                }

                if (MouseDownArgs.Clicks > 1)
                {
                    if (IsTimeManagerController(ClickedRow))
                    {
                        var manager = (ITimeManager)ClickedRow;
                        manager.ChildrenCollapsed = !manager.ChildrenCollapsed;
                    }
                    else
                    {
                        Timeline.EditName(ClickedRow);
                    }
                }
            }
        }

        private bool IsTimeManagerController(ITime t)
        {
            return ReferenceEquals(t, TimelineService.TimeManager.TimeManagerController);
        }

        internal void CancelTimelineCuePointSelection()
        {
            TimelineService.TimeManager.CancelSelection();
        }

        /// <summary>
        /// Operations without a case, such as RightClick, Group, LayerHeading and None, ignore
        /// moves.
        /// </summary>
        internal void ProcessMouseMove(MouseEventArgs e)
        {
            switch (DragOperation)
            {
                case DragOperations.Lock:
                    MouseMovingLockAtPosition(e.X, e.Y, true);
                    break;
                case DragOperations.Unlock:
                    MouseMovingLockAtPosition(e.X, e.Y, false);
                    break;
                case DragOperations.Hide:
                    MouseMovingHideAtPosition(e.X, e.Y, true);
                    break;
                case DragOperations.Show:
                    MouseMovingHideAtPosition(e.X, e.Y, false);
                    break;
                case DragOperations.HideFromAccessibilityTools:
                    MouseMovingAccessibilityAtPosition(e.X, e.Y, false);
                    break;
                case DragOperations.ShowToAccessibilityTools:
                    MouseMovingAccessibilityAtPosition(e.X, e.Y, true);
                    break;
                case DragOperations.Size:
                    MouseMovingResizePanel(e.X);
                    break;
                case DragOperations.EndTime:
                    MouseMovingUpdateEndTime(e);
                    break;
                case DragOperations.Playhead:
                    MouseMovingUpdatePlayhead(e);
                    break;
                case DragOperations.StartSelection:
                    MouseMovingUpdateStartSelection(e);
                    break;
                case DragOperations.EndSelection:
                    MouseMovingUpdateEndSelection(e);
                    break;
                case DragOperations.Undock:
                    MouseMovingUndock(e);
                    break;
                case DragOperations.CuePoint:
                    MouseMovingUpdateTimelineCuePoint(e);
                    break;
            }
        }

        /// <summary>
        /// In bulk mode every bulk target changes whenever the pointer's x is over the lock toggle
        /// of the original row, whatever the pointer's Y. Otherwise only the rows under the pointer
        /// change, and only if the pointer is on their lock toggle. Moves set Locked on the rows'
        /// time layers, not on the rows.
        /// </summary>
        internal void MouseMovingLockAtPosition(int x, int y, bool value)
        {
            Point mouse = Timeline.GetScrollAdjustedMousePosition(x, y);

            if (y <= TimelineService.HeaderHeight || x >= TimelineService.PanelWidth + MousePanelWidthOffset)
            {
                return;
            }

            if (panelToggleBulkTargets != null)
            {
                if (panelToggleHitTestRow == null || !Timeline.HitTestTimelinePanelLockToggle(x, panelToggleHitTestRow))
                {
                    return;
                }

                foreach (ITime time in panelToggleBulkTargets)
                {
                    if (!Timeline.IsBackgroundShape(time) && time.CanLock)
                    {
                        ApplyLockedToTimelineLayers(time, value);
                    }
                }

                return;
            }

            var children = TimelineService.TimeManager.GetChildrenAtPosition(mouse.Y);

            if (children.Count == 0)
            {
                return;
            }

            if (!Timeline.HitTestTimelinePanelLockToggle(x, children[0]))
            {
                return;
            }

            foreach (ITime time in children)
            {
                ApplyLockedToTimelineLayers(time, value);
            }
        }

        /// <summary>
        /// FindLayer can return null slots, which are skipped.
        /// </summary>
        private void ApplyLockedToTimelineLayers(ITime t, bool value)
        {
            TimeLayer[] layers = Timeline.Layers.FindLayer(t);

            for (int j = 0; j < layers.Length; j++)
            {
                TimeLayer layer = layers[j];
                if (layer == null)
                {
                    continue;
                }

                layer.Locked = value;
            }
        }

        /// <summary>
        /// Same sweep rules as locking, but for the visibility toggle and the layers' Hidden flag;
        /// in bulk mode only rows that can hide are changed.
        /// </summary>
        internal void MouseMovingHideAtPosition(int x, int y, bool value)
        {
            if (y <= TimelineService.HeaderHeight || x >= TimelineService.PanelWidth + MousePanelWidthOffset)
            {
                return;
            }

            if (panelToggleBulkTargets != null)
            {
                if (panelToggleHitTestRow == null || !Timeline.HitTestTimelinePanelVisibilityToggle(x, panelToggleHitTestRow))
                {
                    return;
                }

                foreach (ITime time in panelToggleBulkTargets)
                {
                    if (time.CanHide)
                    {
                        ApplyHiddenToTimelineLayers(time, value);
                    }
                }

                return;
            }

            Point mouse = Timeline.GetScrollAdjustedMousePosition(x, y);

            if (y <= TimelineService.HeaderHeight || x >= TimelineService.PanelWidth + MousePanelWidthOffset)
            {
                return;
            }

            var children = TimelineService.TimeManager.GetChildrenAtPosition(mouse.Y);

            if (children.Count == 0)
            {
                return;
            }

            if (!Timeline.HitTestTimelinePanelVisibilityToggle(x, children[0]))
            {
                return;
            }

            foreach (ITime time in children)
            {
                ApplyHiddenToTimelineLayers(time, value);
            }
        }

        private void ApplyHiddenToTimelineLayers(ITime t, bool value)
        {
            TimeLayer[] layers = Timeline.Layers.FindLayer(t);

            for (int j = 0; j < layers.Length; j++)
            {
                TimeLayer layer = layers[j];
                if (layer == null)
                {
                    continue;
                }

                layer.Hidden = value;
            }
        }

        /// <summary>
        /// Unlike lock and hide, this writes to the rows themselves. It uses the same filter as the
        /// press: no background shapes, the row must allow it, and the row must not be hidden.
        /// </summary>
        internal void MouseMovingAccessibilityAtPosition(int x, int y, bool value)
        {
            if (y <= TimelineService.HeaderHeight || x >= TimelineService.PanelWidth + MousePanelWidthOffset)
            {
                return;
            }

            if (panelToggleBulkTargets != null)
            {
                if (panelToggleHitTestRow == null || !Timeline.HitTestTimelinePanelAccessibilityToolsToggle(x, panelToggleHitTestRow))
                {
                    return;
                }

                foreach (ITime time in panelToggleBulkTargets)
                {
                    if (!Timeline.IsBackgroundShape(time) && time.CanSetVisibleToAccessibilityTools && !time.Hidden)
                    {
                        time.VisibleToAccessibilityTools = value;
                    }
                }

                return;
            }

            Point mouse = Timeline.GetScrollAdjustedMousePosition(x, y);
            var children = TimelineService.TimeManager.GetChildrenAtPosition(mouse.Y);

            if (children.Count == 0)
            {
                return;
            }

            if (!Timeline.HitTestTimelinePanelAccessibilityToolsToggle(x, children[0]))
            {
                return;
            }

            foreach (ITime time in children)
            {
                if (!Timeline.IsBackgroundShape(time) && time.CanSetVisibleToAccessibilityTools && !time.Hidden)
                {
                    time.VisibleToAccessibilityTools = value;
                }
            }
        }

        /// <summary>
        /// The panel width follows the raw pointer x; this method does no clamping.
        /// </summary>
        internal void MouseMovingResizePanel(int x)
        {
            TimelineService.PanelWidth = x;
        }

        /// <summary>
        /// Converts the pointer's pixel offset from time zero into a time.
        /// </summary>
        internal void MouseMovingUpdateEndTime(MouseEventArgs e)
        {
            // How many seconds is that?
            int timelinePosition = TimelineContext.TimelineService.PixelToTime(
                e.X - TimelineService.PanelWidth - Timeline.ScrollPosition.X);
            UpdateEndTime(e, timelinePosition);
        }

        /// <summary>
        /// The base version ignores timepx. It sets the commit description, clears the layer
        /// selection and sets LockZOrder for the duration of the drag.
        /// </summary>
        public virtual void StartEndTimeDragging(int timepx)
        {
            CommitDescription = TimelineResources.TimelineDraggingEndTime;
            Timeline.Layers.ClearSelection(TimeSelectionReason.MouseDown);
            TimelineService.LockZOrder = true;
        }

        /// <summary>
        /// Called on release of an end-time drag; a hook for subclasses.
        /// </summary>
        public virtual void StopEndTimeDragging()
        {
        }

        /// <summary>
        /// Pushes layers for the new end time, then lets the table update its scrolling state for
        /// the pointer.
        /// </summary>
        protected virtual void UpdateEndTime(MouseEventArgs e, int endtime)
        {
            HandlePushEndTime(endtime);
            Timeline.UpdateScrollingStatus(DragOperation, e);
        }

        protected virtual bool SnapToGrid => true;

        /// <summary>
        /// Optionally snaps to the grid interval and converts the end time to pixels. The result is
        /// raised to the right edge of the minimum shape time rectangle so the end cannot move left
        /// of content. For each row of layers grouped by item, the delta runs from that pixel to
        /// the last layer's cached right edge minus 1. For example, a target of 400 and a cached
        /// right of 381 give a delta of 20.
        /// </summary>
        private void HandlePushEndTime(int endtime)
        {
            if (SnapToGrid)
            {
                endtime = (int)CommonUtils.RoundToInterval(endtime, TimelineService.Interval);
            }

            int l = TimelineService.TimeToPixel(endtime);
            RectangleF r = Timeline.TotalMinShapeTimeRect(false);
            l = Math.Max(l, (int)Math.Round(r.Right));
            var rows = Timeline.Layers.SeperateOnITime();
            Timeline.SetPaintedEndTime(false, endtime);

            foreach (var currentRow in rows)
            {
                var layer = (TimeLayer)currentRow[^1];
                // Measured from the position cached when the drag began, so repeated moves never
                // compound.
                int dragDelta = l - (int)Math.Round(layer.CachedDragStartLocation.Right - 1);
                HandlePushEndTimeLeft(currentRow, dragDelta);
            }
        }

        /// <summary>
        /// Walks a row from right to left, adding each gap between neighbouring layers to the
        /// delta. Math.Min keeps layers from moving right of their cached start. Example: a delta
        /// of -30 and a 20-pixel gap give this layer -10, so it moves 10 pixels left. Layers shown
        /// until the end or always shown stay put. Custom layers get the painted end time and the
        /// raw delta.
        /// </summary>
        private static void HandlePushEndTimeLeft(IList<Layer> currentRow, int dragDelta)
        {
            TimeLayer lastLayer = null;

            for (int i = currentRow.Count - 1; i >= 0; i--)
            {
                var currentLayer = (TimeLayer)currentRow[i];

                if (lastLayer != null)
                {
                    dragDelta +=
                        (int)Math.Round(lastLayer.CachedDragStartLocation.Left -
                                        currentLayer.CachedDragStartLocation.Right);
                }

                if (currentLayer is not ICustomEndTimeDragBehavior custom)
                {
                    if (!currentLayer.ShowUntilEnd && !currentLayer.AlwaysShow)
                    {
                        currentLayer.Left = currentLayer.CachedDragStartLocation.Left +
                                            Math.Min(dragDelta, 0);
                    }
                }
                else
                {
                    custom.Process(TimelineContext.TimelineService.PaintedEndTime, dragDelta);
                }

                lastLayer = currentLayer;
            }
        }

        /// <summary>
        /// Sends the marker's new position as a pixel offset from time zero, along with the index
        /// recorded at press.
        /// </summary>
        private void MouseMovingUpdateTimelineCuePoint(MouseEventArgs e)
        {
            CommitDescription = TimelineResources.TimelineDraggingCuepoint;
            var time = e.X - Timeline.ScrollPosition.X - TimelineService.PanelWidth;
            Timeline.UpdateScrollingStatus(DragOperation, e);
            Timeline.Timeline.NotifyMarkerMoved(time, CuePointIndex);
        }

        /// <summary>
        /// Undock starts only once the pointer moves past the system drag threshold on either axis.
        /// Every later move past it notifies again, and DockChanged stops the release from treating
        /// the gesture as a click.
        /// </summary>
        internal void MouseMovingUndock(MouseEventArgs e)
        {
            if (Math.Abs(MouseAtClick.X - e.X) > SystemInformation.DragSize.Width ||
                Math.Abs(MouseAtClick.Y - e.Y) > SystemInformation.DragSize.Height)
            {
                Timeline.Timeline.NotifyTimelineUndock();
                DockChanged = true;
            }
        }

        /// <summary>
        /// Keeps the selection at least one cell long. With the start at 10 and the pointer at cell
        /// 5, the end becomes 11.
        /// </summary>
        internal void MouseMovingUpdateEndSelection(MouseEventArgs e)
        {
            var playhead = Timeline.ClosestCell(e);
            var startplayhead = TimelineService.TimeManager.SelectionStart;
            playhead = Math.Max(playhead, startplayhead + 1);
            UpdateTimeSelection(playhead, startplayhead);
            Timeline.UpdateScrollingStatus(DragOperation, e);
            Timeline.Timeline.NotifyPlayheadMoving(playhead);
        }

        /// <summary>
        /// The mirror of the end case: with the end at 30 and the pointer at cell 40, the start
        /// becomes 29.
        /// </summary>
        internal void MouseMovingUpdateStartSelection(MouseEventArgs e)
        {
            var playhead = Timeline.ClosestCell(e);
            var endplayhead = TimelineService.TimeManager.SelectionEnd;
            playhead = Math.Min(playhead, endplayhead - 1);
            UpdateTimeSelection(playhead, endplayhead);
            Timeline.UpdateScrollingStatus(DragOperation, e);
            Timeline.Timeline.NotifyPlayheadMoving(playhead);
        }

        /// <summary>
        /// Selects from the anchor to the pointer cell, but leaves the selection alone when the
        /// pointer is back on the anchor. Listeners get the pointer cell; the current time is not
        /// set here.
        /// </summary>
        internal void MouseMovingUpdatePlayhead(MouseEventArgs e)
        {
            var playhead = Timeline.ClosestCell(e);

            if (playhead != PlayheadAtMouseDown)
            {
                UpdateTimeSelection(PlayheadAtMouseDown, playhead);
            }

            Timeline.UpdateScrollingStatus(DragOperation, e);
            Timeline.Timeline.NotifyPlayheadMoving(playhead);
        }

        /// <summary>
        /// Order-insensitive and clamped to 0..TotalDuration. Inputs 50 and 20 give 20..50; inputs
        /// -5 and 10 give 0..10.
        /// </summary>
        private void UpdateTimeSelection(int playheadStart, int playhead)
        {
            var min = Math.Min(playheadStart, playhead);
            min = Math.Max(min, 0);
            TimelineService.TimeManager.SelectionStart = min;
            var max = Math.Max(playheadStart, playhead);
            max = Math.Min(max, TimelineService.TimeManager.TotalDuration);
            TimelineService.TimeManager.SelectionEnd = max;
        }

        #region On Mouse Up

        /// <summary>
        /// The layer model is updated on every release, whatever the operation, using the commit
        /// description, which may be null. Returns true only for playhead and selection-edge
        /// gestures.
        /// </summary>
        internal bool ProcessMouseUp(MouseEventArgs e)
        {
            switch (DragOperation)
            {
                case DragOperations.EndTime:
                    MouseUpUpdateEndTime();
                    break;
                case DragOperations.Playhead:
                    MouseUpUpdatePlayhead();
                    break;
                case DragOperations.Undock:
                    MouseUpUpdateUndock();
                    break;
                case DragOperations.CuePoint:
                    MouseUpUpdateTimelineCuePoint(e);
                    break;
                case DragOperations.StartSelection:
                case DragOperations.EndSelection:
                    MouseUpUpdateSelection();
                    break;
            }

            Timeline.Layers.UpdateModel(GetCommitDescription());
            var command = DragOperation is DragOperations.Playhead or DragOperations.StartSelection
                or DragOperations.EndSelection;
            return command;
        }

        protected virtual string GetCommitDescription()
        {
            return CommitDescription;
        }

        internal void MouseUpUpdateEndTime()
        {
            StopEndTimeDragging();
        }

        /// <summary>
        /// A press on the undock area that never passed the drag threshold resets the current time
        /// to 0 and cancels the selection.
        /// </summary>
        internal void MouseUpUpdateUndock()
        {
            if (!DockChanged)
            {
                TimelineContext.TimelineService.CurrentTime = 0;
                TimelineContext.TimelineService.TimeManager.CancelSelection();
            }
        }

        /// <summary>
        /// If the marker still sits at the time recorded at press, the gesture was a click rather
        /// than a move, so it is handled as a playhead click at the release cell. CuePointIndex
        /// must still be a valid index.
        /// </summary>
        private void MouseUpUpdateTimelineCuePoint(MouseEventArgs e)
        {
            if (TimelineContext.TimelineService.TimeManager.TimelineCuePoints.AsReadOnly()[CuePointIndex].PaintTime ==
                CuePointValue)
            {
                var time = Timeline.ClosestCell(e);
                Timeline.UpdateScrollingStatus(DragOperation, e);
                Timeline.Timeline.NotifyPlayheadMoving(time);
                MouseUpUpdatePlayhead();
            }
        }

        /// <summary>
        /// The selection is kept only when the current time sits on one of its edges; otherwise it
        /// is cancelled before listeners learn the playhead stopped.
        /// </summary>
        internal void MouseUpUpdatePlayhead()
        {
            if (TimelineContext.TimelineService.CurrentTime != TimelineContext.TimelineService.TimeManager.SelectionStart
                && TimelineContext.TimelineService.CurrentTime !=
                TimelineContext.TimelineService.TimeManager.SelectionEnd)
            {
                TimelineContext.TimelineService.TimeManager.CancelSelection();
            }

            Timeline.Timeline.NotifyPlayheadMoved();
        }

        private void MouseUpUpdateSelection()
        {
            Timeline.Timeline.NotifyPlayheadMoved();
        }

        #endregion
    }
}
