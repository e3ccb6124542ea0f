using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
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

            var left = service.TimeToPixel(TimeLayerContext.StartTime);
            var width = service.TimeToPixel(TimeLayerContext.Duration);
            Location = new RectangleF(left, Time.Top, width, Time.Height);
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
