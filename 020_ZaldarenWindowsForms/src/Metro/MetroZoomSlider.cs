/*
 * Draws a horizontal zoom rail between a zoom-out image on the left and a zoom-in image on the
 * right, with a round handle whose offset maps Value linearly across the rail. Mouse input flows
 * through OnMouseDown, OnMouseMove and ProcessMouse into the Value setter. That setter clamps to
 * MinVal..MaxVal, repaints, and raises ZoomChanged only when the stored value actually changes.
 * Clicks beside the rail step Value by SmallChange. A press on the rail starts a drag that raises
 * SliderDragStarted and ends with SliderDragFinished on mouse up. The rail's ends come from the
 * client rectangle, the fixed margins and the two image widths.
 */
namespace Zaldaren.Windows.Forms.Metro
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using Zaldaren.Resources;

    /// <summary>
    /// A track bar that controls the zoom level of the timeline.
    /// </summary>
    public class MetroZoomSlider : Control
    {
        private readonly System.Drawing.Image zoomInImage = StockResources.GetSharedImage("TimelineZoomIn.png");
        private readonly System.Drawing.Image zoomOutImage = StockResources.GetSharedImage("TimelineZoomOut.png");
        /// <summary>
        /// Outer margins separate the client edges from the images, and inner margins separate the
        /// images from the rail.
        /// </summary>
        private const int LeftOuterMargin = 16;
        private const int LeftInnerMargin = 10;
        private const int RightOuterMargin = 15;
        private const int RightInnerMargin = 10;
        /// <summary>
        /// The defaults give values 1..11 starting at the lowest zoom, and each click beside the
        /// rail moves three steps.
        /// </summary>
        private int smallChange = 3;
        private int currentVal = 1;
        private int maxVal = 11;
        private int minVal = 1;
        private System.ComponentModel.Container components = null;
        private bool draggingSlider;

        public MetroZoomSlider()
        {
            InitializeComponent();

            // Prevent flickering
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        [DefaultValue(3)]
        public int SmallChange
        {
            get
            {
                return smallChange;
            }
            set
            {
                // Negative steps are rejected; zero is allowed and makes clicks beside the rail
                // change nothing.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("SmallChange");

                if (smallChange != value)
                {
                    smallChange = value;
                }
            }
        }

        public int MinVal
        {
            get
            {
                return minVal;
            }

            set
            {
                // Negative minimums become 0, but Value is not rechecked here; it is reclamped
                // only on its next assignment.
                minVal = Math.Max(0, value);
            }
        }

        public int MaxVal
        {
            get
            {
                return maxVal;
            }
            set
            {
                // No range check is made, so a Value above a lowered MaxVal stays until it is next
                // set.
                maxVal = value;
            }
        }

        public int Value
        {
            set
            {
                // Out-of-range input is clamped rather than rejected. Example: with range 1..11,
                // setting 14 stores 11, and a second assignment of 11 changes nothing and raises
                // no event.
                if (value < minVal)
                    value = minVal;
                else if (value > maxVal)
                    value = maxVal;

                if (currentVal != value)
                {
                    currentVal = value;
                    Invalidate();
                    NotifyZoomChanged(currentVal);
                }
            }

            get
            {
                return currentVal;
            }
        }

        [DefaultValue(false)]
        public bool DrawLeftBorder { get; set; }

        public event EventHandler SliderDragStarted;

        public event EventHandler SliderDragFinished;

        /// <summary>
        /// Notifies attached listeners that the slider drag was started.
        /// </summary>
        private void NotifySliderDragStarted()
        {
            if (SliderDragStarted != null)
                SliderDragStarted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies attached listeners that the slider drag was finished.
        /// </summary>
        private void NotifySlideDragFinished()
        {
            if (SliderDragFinished != null)
                SliderDragFinished(this, EventArgs.Empty);
        }

        /// <summary>
        /// Indicates whether the slider is currently being dragged.
        /// </summary>
        private bool DraggingSlider
        {
            get
            {
                return draggingSlider;
            }

            set
            {
                // Events fire only on a real transition, so the repeated false assignments in
                // OnMouseDown and OnMouseUp raise nothing.
                if (draggingSlider != value)
                {
                    draggingSlider = value;
                    if (draggingSlider)
                        NotifySliderDragStarted();
                    else
                        NotifySlideDragFinished();
                }
            }
        }

        protected int SliderLeft
        {
            get
            {
                // Example: a 16-pixel zoom-out image puts the rail's start at 16 + 16 + 10 = 42
                // pixels from the client's left edge.
                return ClientRectangle.Left + LeftOuterMargin + zoomOutImage.Width + LeftInnerMargin;
            }
        }

        protected int SliderRight
        {
            get
            {
                // Example: a 200-pixel-wide control with a 16-pixel zoom-in image ends the rail at
                // 200 - 15 - 16 - 10 = 159.
                return ClientRectangle.Right - RightOuterMargin - zoomInImage.Width - RightInnerMargin;
            }
        }

        /// <summary>
        /// Retrieves the width of the "rail" the slider moves along.
        /// </summary>
        private int SliderWidth
        {
            get
            {
                return SliderRight - SliderLeft;
            }
        }

        /// <summary>
        /// Calculates the amount of mouse movements that are represented by a single step change in the slider.
        /// </summary>
        private float PixelsPerStep
        {
            get
            {
                // Example: a rail from 42 to 159 is 117 pixels, and range 1..11 spans 10 steps,
                // giving 11.7 pixels per step.
                return SliderWidth / (float)(MaxVal - MinVal);
            }
        }

        private Size HandleSize
        {
            get
            {
                return new Size(8, 8);
            }
        }

        protected int HandlePosition
        {
            get
            {
                // This is the handle centre's offset from SliderLeft. Example: Value 4 in range
                // 1..11 at 11.7 pixels per step gives round(35.1) = 35.
                return (int)Math.Round((Value - MinVal) * PixelsPerStep);
            }
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Resetting first ends a drag left over from a press with no matching mouse up, and
            // keeps clicks beside the rail from starting a drag.
            DraggingSlider = false;

            if (e.Button == MouseButtons.Left && e.X < SliderLeft)
            {
                Value -= SmallChange;
                Invalidate();
                return;
            }

            if (e.Button == MouseButtons.Left && e.X > SliderRight)
            {
                Value += SmallChange;
                Invalidate();
                return;
            }

            // Any other press, with any button, marks a drag, but ProcessMouse moves the handle
            // only for the left button.
            DraggingSlider = true;
            ProcessMouse(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ProcessMouse(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            DraggingSlider = false;
        }

        private void ProcessMouse(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && DraggingSlider)
            {
                if (e.X < SliderLeft)
                {
                    Value = MinVal;
                    return;
                }

                if (e.X > SliderRight)
                {
                    Value = MaxVal;
                    return;
                }

                // This inverts HandlePosition. Example: e.X 100 on a rail starting at 42 with 11.7
                // pixels per step gives round(58 / 11.7) = round(4.96) = 5, plus MinVal 1 = 6.
                Value = (int)Math.Round((e.X - SliderLeft) / (float)PixelsPerStep) + MinVal;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (DrawLeftBorder)
            {
                using (var borderPen = new Pen(MetroTheme.ColorTable.TimelineDividerLineColor))
                    e.Graphics.DrawLine(borderPen, 0, 4, 0, Height - 4);
            }

            // The handle is painted after the rail so that it covers it.
            PaintSlider(e.Graphics);
            PaintHandle(e.Graphics);
            PaintButtons(e.Graphics);
        }

        protected virtual void PaintButtons(Graphics g)
        {
            // Both images are centred vertically in a box of the zoom-in image's height, and the
            // zoom-out image is aligned to that box's bottom.
            int height = zoomInImage.Height;
            int startY = (ClientRectangle.Height - height) / 2;

            var zoomOutRect = new Rectangle(LeftOuterMargin, startY + (height - zoomOutImage.Height),
                zoomOutImage.Width, zoomOutImage.Height);

            g.DrawImage(zoomOutImage, zoomOutRect);

            var zoomInRect = new Rectangle(ClientRectangle.Right - RightOuterMargin - zoomInImage.Width, startY, zoomInImage.Width, zoomInImage.Height);
            g.DrawImage(zoomInImage, zoomInRect);
        }

        protected virtual void PaintHandle(Graphics g)
        {
            var handleRect = new Rectangle((int)Math.Round(SliderLeft + HandlePosition - HandleSize.Width / 2f),
                (int)Math.Round((ClientRectangle.Height - HandleSize.Height) / 2f), HandleSize.Width, HandleSize.Height);

            using (var handlePen = new SolidBrush(MetroTheme.ColorTable.TimelineZoomSliderColor))
            using (var bgHandleBrush = new SolidBrush(MetroTheme.ColorTable.TimelineHeaderBackground))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillEllipse(handlePen, handleRect);

                // Shrinking by 2 on each side leaves a 4x4 background-coloured centre inside the
                // 8x8 disc, so a 2-pixel ring shows.
                handleRect.Inflate(-2, -2);
                g.FillEllipse(bgHandleBrush, handleRect);
            }
        }

        protected virtual void PaintSlider(Graphics g)
        {
            int left = SliderLeft;
            int right = SliderRight;

            // The rail is drawn one pixel below the vertical centre with a 2-pixel pen.
            var y = ClientRectangle.Height / 2 + 1;

            using (var pen = new Pen(MetroTheme.ColorTable.TimelineZoomSliderColor, 2))
                g.DrawLine(pen, left, y, right, y);
        }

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

        #region ZoomChanged event
        public delegate void ZoomChangedEventHandler(object sender, ZoomChangedEventArgs e);

        public event ZoomChangedEventHandler ZoomChanged;

        /// <summary>
        /// This is called from the Value setter after the clamped value is stored, so listeners
        /// receive that value.
        /// </summary>
        internal void NotifyZoomChanged(int val)
        {
            OnZoomChanged(new ZoomChangedEventArgs(val));
        }

        protected virtual void OnZoomChanged(ZoomChangedEventArgs e)
        {
            if (ZoomChanged != null)
                ZoomChanged(this, e);
        }
        #endregion
    }

    public sealed class ZoomChangedEventArgs : EventArgs
    {
        public ZoomChangedEventArgs(int val)
        {
            Value = val;
        }

        public int Value { get; }
    }
}
