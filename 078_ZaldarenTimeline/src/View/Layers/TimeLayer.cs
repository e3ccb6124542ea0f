using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Timeline.View.Layers
{
    /// <summary>
    /// The bar of one timed object on the timeline: a layer placed on its object's row, from its
    /// start time for its duration, at the timeline's current zoom. Each layer context creates its
    /// own kind through LayerType, with a constructor that takes the context.
    /// </summary>
    public class TimeLayer : Layer
    {
        public TimeLayer(ITimeLayerContext context)
        {
            TimeLayerContext = context;
        }

        public ITimeLayerContext TimeLayerContext { get; }

        public ITime Time => TimeLayerContext?.Time;

        public int StartTime => TimeLayerContext.StartTime;

        /// <summary>The timeline that shows the layer.</summary>
        public ITimelineService TimelineService => TimelineContext.TimelineService;

        /// <summary>Whether the object gets a bar of its own: only a time the timeline can show.</summary>
        public virtual bool LayerNeeded => Time != null && Time.CanShow;

        public bool ShowUntilEnd
        {
            get => TimeLayerContext.ShowUntilEnd;
            set => TimeLayerContext.ShowUntilEnd = value;
        }

        public bool AlwaysShow
        {
            get => TimeLayerContext.AlwaysShow;
            set => TimeLayerContext.AlwaysShow = value;
        }

        /// <summary>The layers of the contexts below this one (a group's members).</summary>
        public List<TimeLayer> ChildLayers => TimeLayerContext.Children.Select(child => child.Layer).ToList();

        /// <summary>Where the layer stood when a drag or a keyboard move began.</summary>
        public RectangleF CachedDragStartLocation { get; private set; }

        public bool IsKeyboardMoving { get; private set; }

        private TimelineKeyboardOperations keyboardOperations;
        private bool locked;

        /// <summary>The arrow-key moves of this layer (left, right, up, down; fine; sizing).</summary>
        public TimelineKeyboardOperations KeyboardOperations => keyboardOperations ??= new TimelineKeyboardOperations(this);

        /// <summary>Offset of the layer's coordinates from the timeline's; layers are placed in timeline coordinates.</summary>
        public float TranslateX => 0f;

        public float TranslateY => 0f;

        /// <summary>The layer's bounds in the timeline's coordinates.</summary>
        public RectangleF TranslatedLocation
        {
            get
            {
                var location = Location;
                location.Offset(TranslateX, TranslateY);
                return location;
            }
        }

        /// <summary>
        /// The part of the bar that the object needs at least: from its start to its minimum end
        /// time (its own media or animations), in the layer's coordinates.
        /// </summary>
        public RectangleF ShapeMinimumTimeRect
        {
            get
            {
                var location = Location;
                if (TimelineContext.TimelineServiceProvider?.TimelineService is not { } service || TimeLayerContext is null)
                {
                    return location;
                }

                var right = service.TimeToPixel(Math.Max(TimeLayerContext.StartTime, TimeLayerContext.GetMinEndTime()));
                location.Width = Math.Max(0, right - location.Left);
                return location;
            }
        }

        public virtual bool SupportsShowUntilEnd => TimeLayerContext.CanShowUntilEnd;

        public virtual bool SupportsAlwaysShow => TimeLayerContext.CanShowAlways;

        /// <summary>Whether a drag of this layer shows the range highlight over the rows.</summary>
        public virtual bool SupportsHighlightDragging => Time is { HasChildren: false };

        /// <summary>Whether the layer may be selected together with others.</summary>
        public virtual bool CanMultiSelect => true;

        /// <summary>
        /// The layers kept when this one starts a new selection: those of the same slide timing
        /// (the same root time manager).
        /// </summary>
        public override Predicate<Layer> SelectionGroup =>
            layer => layer is TimeLayer other && ReferenceEquals(other.TimeLayerContext?.RootTimeParent, TimeLayerContext?.RootTimeParent);

        /// <summary>A locked layer (its row is locked) cannot be moved or sized.</summary>
        public bool Locked
        {
            get => locked || Time is { Locked: true };
            set
            {
                locked = value;
                Invalidate();
            }
        }

        public override bool CanMove => !Locked && base.CanMove;

        /// <summary>A hidden layer (its row is hidden) is not drawn.</summary>
        public bool Hidden
        {
            get => !Visible;
            set
            {
                Visible = !value;
                Invalidate();
            }
        }

        /// <summary>Set by kinds that draw animation bands while one of them is dragged.</summary>
        public bool IsDraggingVertex { get; protected set; }

        public bool IsDraggingEntranceAnimation { get; protected set; }

        public bool IsDraggingMotionPathAnimation { get; protected set; }

        public bool IsDraggingExitAnimation { get; protected set; }

        /// <summary>The context menu of a single selected layer.</summary>
        public virtual TimeLayerContextMenu ContextPopup => (StageContext as TimelineTable)?.CreateTimeLayerContextMenu();

        /// <summary>The bounds that a time span from startTime for duration takes on the layer's row.</summary>
        public RectangleF CalcLocationFromTiming(int startTime, int duration)
        {
            var service = TimelineContext.TimelineServiceProvider?.TimelineService;
            if (service is null || Time is null)
            {
                return RectangleF.Empty;
            }

            return new RectangleF(service.TimeToPixel(startTime), Time.Top, service.TimeToPixel(duration), Time.Height);
        }

        /// <summary>
        /// Moves or sizes the bar while it is dragged or nudged: it stays right of the timeline's
        /// start and one interval wide at least. The model follows at CommitLocation.
        /// </summary>
        public virtual void SetLocation(DragEdge dragEdge, RectangleF location)
        {
            if (Locked)
            {
                return;
            }

            DragEdge = dragEdge;
            var minWidth = TimelineContext.TimelineServiceProvider?.TimelineService is { } service
                ? service.TimeToPixel(Math.Max(service.Interval, TimeLayerContext.MinDuration))
                : 1;

            if (!TimeLayerContext.CanResize)
            {
                location.Width = Location.Width;
            }

            if (location.Width < minWidth)
            {
                if (dragEdge == DragEdge.SizeL)
                {
                    location.X = location.Right - minWidth;
                }

                location.Width = minWidth;
            }

            if (location.X < 0)
            {
                if (dragEdge == DragEdge.SizeL)
                {
                    location.Width = Math.Max(minWidth, location.Width + location.X);
                }

                location.X = 0;
            }

            Location = location;
            Invalidate();
        }

        /// <summary>
        /// Pushes this layer (and the ones after it on its row) right, out of the span that is
        /// being made free; bounds may have a negative width. Each context is moved once.
        /// </summary>
        public void HandlePushLayers(TimeLayer origin, List<ITimeLayerContext> updated, RectangleF bounds, bool fromDragStart)
        {
            if (TimeLayerContext is null || updated.Contains(TimeLayerContext))
            {
                return;
            }

            updated.Add(TimeLayerContext);
            var span = Math.Abs(bounds.Width);
            var start = fromDragStart ? CachedDragStartLocation : Location;
            var freeFrom = Math.Min(bounds.Left, bounds.Right);
            if (start.Left >= freeFrom && span > 0)
            {
                SetLocation(DragEdge.None, new RectangleF(start.Left + span, start.Top, start.Width, start.Height));
            }

            var next = TimeLayerContext.NextContext?.Layer;
            if (next != null && next != origin && next.Location.Left < Location.Right)
            {
                next.HandlePushLayers(origin, updated, new RectangleF(next.Location.Left, bounds.Top, Location.Right - next.Location.Left, bounds.Height), false);
            }
        }

        private bool TryGetTiming(out int startTime, out int duration)
        {
            startTime = 0;
            duration = 0;
            if (TimelineContext.TimelineServiceProvider?.TimelineService is not { } service || TimeLayerContext is null)
            {
                return false;
            }

            startTime = Math.Max(0, service.PixelToTime((int)Math.Round(Location.Left)));
            duration = TimeLayerContext.CanResize
                ? Math.Max(TimeLayerContext.MinDuration, service.PixelToTime((int)Math.Round(Location.Width)))
                : TimeLayerContext.Duration;
            return startTime != TimeLayerContext.StartTime || duration != TimeLayerContext.Duration;
        }

        /// <summary>The model items that CommitLocation will change (for the undo step).</summary>
        public IEnumerable<IHistoryData> PreviewCommitLocation()
        {
            if (TryGetTiming(out _, out _) && TimeLayerContext is IHistoryData historyData)
            {
                yield return historyData;
            }
        }

        /// <summary>Writes the bar's place and width back to its context's start time and duration.</summary>
        public bool CommitLocation()
        {
            if (!TryGetTiming(out var startTime, out var duration))
            {
                return false;
            }

            TimeLayerContext.SetStartTime(startTime, true);
            if (duration != TimeLayerContext.Duration)
            {
                TimeLayerContext.SetDuration(duration, true);
            }

            return true;
        }

        /// <summary>A move of the selection by the arrow keys (or their commands), within maxTime.</summary>
        public void MoveSelection(Zaldaren.Windows.Forms.LayeredImage.MoveDirection move, bool fine, bool size, int maxTime)
        {
            switch (move)
            {
                case Zaldaren.Windows.Forms.LayeredImage.MoveDirection.Left:
                    KeyboardOperations.Left(fine, size);
                    break;
                case Zaldaren.Windows.Forms.LayeredImage.MoveDirection.Right:
                    if (TimeLayerContext.EndTime < maxTime || size)
                    {
                        KeyboardOperations.Right(fine, size);
                    }

                    break;
                case Zaldaren.Windows.Forms.LayeredImage.MoveDirection.Up:
                    KeyboardOperations.Up(fine, size);
                    break;
                case Zaldaren.Windows.Forms.LayeredImage.MoveDirection.Down:
                    KeyboardOperations.Down(fine, size);
                    break;
            }
        }

        /// <summary>Tells the timeline (and screen readers) that the layer's name changed.</summary>
        public void NotifyAccessibleNameChanged()
        {
            (StageContext as TimelineTable)?.NotifyTimeLayerAccessibleNameChanged(this);
        }

        /// <summary>A double click on the bar; kinds with an editor of their own open it.</summary>
        public virtual void OnDoubleClick(Point screenLocation)
        {
        }

        /// <summary>
        /// Places the layer from its context: from the start time for the duration, on its row.
        /// Without a timeline there is nothing to place it on.
        /// </summary>
        public void UpdateFromTimeLayerContext()
        {
            if (TimelineContext.TimelineServiceProvider?.TimelineService is not { } service || Time is null)
            {
                return;
            }

            Location = CalcLocationFromTiming(TimeLayerContext.StartTime, TimeLayerContext.Duration);
            Invalidate();
        }

        public void CacheLayerLocation()
        {
            CachedDragStartLocation = Location;
        }

        /// <summary>Begins a move made with the arrow keys; KeyboardEndMove places the layer anew.</summary>
        public void KeyboardStartMove()
        {
            CacheLayerLocation();
            IsKeyboardMoving = true;
        }

        public void KeyboardEndMove()
        {
            IsKeyboardMoving = false;
            UpdateFromTimeLayerContext();
        }

        /// <summary>The timeline's interval or cell width changed: the layer is placed at the new zoom.</summary>
        public void OnZoomChanged(int interval, int cellWidth)
        {
            UpdateFromTimeLayerContext();
        }

        /// <summary>A key pressed while the layer has the focus.</summary>
        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        public override string ToString() => Time?.ToString() ?? base.ToString();
    }
}
