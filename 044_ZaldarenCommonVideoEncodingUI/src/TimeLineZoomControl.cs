/*
 * Draws a horizontal zoom slider between two button images and keeps an integer zoom level within
 * MinVal..MaxVal, raising ZoomChanged only when the level actually changes. Mouse input sets the
 * level: a left click beside the track steps it by one, while a left click or drag over the track
 * snaps the pointer to the nearest step. Layout is recomputed on each use from the client size,
 * the images and margin, so painting and hit-testing share SliderLeft, SliderRight and
 * PixelsPerStep. Every level change goes through the Value setter, which clamps it before
 * notifying.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Zaldaren.Windows.Forms;
using Zaldaren.Common.Video.Encoding.UI.Properties;
using System.Runtime.CompilerServices;

namespace Zaldaren.Common.Video.Encoding.UI
{
    public class TimeLineZoomControl : BaseUserControl
    {
        #region ZoomChanged event

        /// <summary>
        /// Handlers receive the new, already clamped level in ZoomChangedEventArgs.Value.
        /// </summary>
        public delegate void ZoomChangedEventHandler(object sender, ZoomChangedEventArgs e);

        /// <summary>
        /// Event that fires when the value has been changed.
        /// </summary>
        public event ZoomChangedEventHandler ZoomChanged;

        /// <summary>
        /// Send events to client.
        /// </summary>
        internal void NotifyZoomChanged(int val)
        {
            // Called by the Value setter only after the stored level has changed, so handlers read
            // the same number from the argument and from Value.
            OnZoomChanged(new ZoomChangedEventArgs(val));
        }

        /// <summary>
        /// Call the event handlers.
        /// </summary>
        protected virtual void OnZoomChanged(ZoomChangedEventArgs e)
        {
            if (ZoomChanged != null)
                ZoomChanged(this, e);
        }

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The default range is 0 to 9. The starting level of 1 is not checked against the range
        /// until Value is next set.
        /// </summary>
        private int maxVal = 9;

        private int minVal = 0;

        private int currentVal = 1;

        /// <summary>
        /// This is the left-hand image, and its width pushes SliderLeft to the right.
        /// </summary>
        private Image zoomOutImage = Properties.Resources.TimelineZoomIn;
        /// <summary>
        /// This is the right-hand image, and its height sets the vertical placement of both images.
        /// </summary>
        private Image zoomInImage = Properties.Resources.TimelineZoomOut;

        /// <summary>
        /// Gap in pixels between each image and the control edge. Three times this plus the image
        /// width insets each end of the track.
        /// </summary>
        private int margin = 5;

        public TimeLineZoomControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to the container lets the container dispose this control along with its
        /// other components.
        /// </summary>
        public TimeLineZoomControl(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Get / set the minimum possible value.
        /// </summary>
        public int MinVal
        {
            get { return minVal; }
            set
            {
                // Negative minimums become 0. MaxVal is not clamped, so MaxVal equal to MinVal
                // makes TotalSteps 0.
                minVal = Math.Max(0, value);
            }
        }

        /// <summary>
        /// Get / set the maximum possible value.
        /// </summary>
        public int MaxVal
        {
            get { return maxVal; }
            // Not checked against MinVal, and the stored level is not re-clamped until Value is
            // next set.
            set
            {
                maxVal = value;
            }
        }

        /// <summary>
        /// Get / set the current value.
        /// </summary>
        public int Value
        {
            get { return currentVal; }
            set
            {
                // Clamps before comparing, so setting 5 when MaxVal is 3 stores 3 and raises
                // ZoomChanged only if the level was not already 3.
                if (value < minVal)
                {
                    value = minVal;
                }
                else if (value > maxVal)
                {
                    value = maxVal;
                }

                if (currentVal != value)
                {
                    currentVal = value;
                    NotifyZoomChanged(currentVal);
                }
            }
        }

        #region Drawing

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A click left of the track lowers the level by one and a click right of it raises it
            // by one. At either limit the setter's clamp leaves only the repaint.
            if (e.Button == MouseButtons.Left && e.X < this.SliderLeft)
            {
                this.Value -= 1;
                Invalidate();
                return;
            }
            if (e.Button == MouseButtons.Left && e.X > this.SliderRight)
            {
                this.Value += 1;
                Invalidate();
                return;
            }
            // Clicks on the track itself fall through to the same snapping used while dragging.
            this.ProcessMouse(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Any move with the left button held drags the handle, including a move that began
            // beside the track.
            ProcessMouse(e);
        }

        private void ProcessMouse(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // X is made relative to the track start. Positions left of it go negative and end
                // at MinVal through rounding and the setter's clamp.
                Point coordinate = new Point(e.X - SliderLeft, e.Y);

                // Worked example with PixelsPerStep 11: X 27 rounds to 22, giving step 2, while X
                // 28 rounds to 33, giving step 3.
                float unroundedValue = RoundToInterval(coordinate.X, this.PixelsPerStep);

                int mouseXValue = (int)unroundedValue;
                // The step index is counted from 0 and offset by minVal.
                Value = minVal + mouseXValue / PixelsPerStep;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Order matters here. PaintSlider fills the whole client area white, so running it
            // after the handle or buttons would cover them.
            this.PaintSlider(e.Graphics);
            this.PaintHandle(e.Graphics);
            this.PaintButtons(e.Graphics);
        }

        private void PaintButtons(Graphics g)
        {
            int verticalCenter = this.zoomInImage.Height;
            // vc centres the right image vertically. The left image is offset so that its bottom
            // edge lines up with the right image's bottom.
            int vc = (ClientRectangle.Height - verticalCenter) / 2;
            g.DrawImage(this.zoomOutImage, this.margin, vc + (verticalCenter - zoomOutImage.Height));
            g.DrawImage(this.zoomInImage, ClientRectangle.Right - margin - zoomInImage.Width, vc);
        }

        private int SliderLeft
        {
            get
            {
                return ClientRectangle.Left + (margin * 3) + zoomOutImage.Width;
            }
        }

        private int SliderRight
        {
            get
            {
                return ClientRectangle.Right - (margin * 3) - zoomInImage.Width;
            }
        }

        private int SliderWidth
        {
            get
            {
                return SliderRight - SliderLeft;
            }
        }

        private int TotalSteps
        {
            get
            {
                return maxVal - minVal;
            }
        }

        private int PixelsPerStep
        {
            get
            {
                // Both Math.Max calls keep this at least 1. Without them, TotalSteps 0 would
                // divide by zero, and a track narrower than the step count would give 0 or less.
                // Integer division leaves spare pixels past the last step: a 100-pixel track with
                // 9 steps gives 11 per step, so MaxVal sits at pixel 99.
                return Math.Max(1, SliderWidth / Math.Max(1, this.TotalSteps));
            }
        }

        private void PaintHandle(Graphics g)
        {
            // The handle is placed from minVal, to match ProcessMouse.
            int Center = (currentVal - minVal) * PixelsPerStep;
            // Derived from the control's own height, like PaintSlider.
            int VerticalCenter = (ClientRectangle.Height / 2) - 1;
            // A 10-by-10 circle centred on the step position and the line. Inflate(-3, -3) then
            // shrinks it to the 4-by-4 inner dot.
            Rectangle circleRect = new Rectangle(SliderLeft + Center - 5, VerticalCenter - 5, 10, 10);

            using (LinearGradientBrush linGrBrush = new LinearGradientBrush(circleRect,
                Color.FromArgb(124, 132, 144),
                Color.FromArgb(100, 106, 121),
                LinearGradientMode.Vertical))
            {
                using (Brush white = new SolidBrush(Color.FromArgb(199, 205, 215)))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.FillEllipse(linGrBrush, circleRect);
                    circleRect.Inflate(-3, -3);

                    g.FillEllipse(white, circleRect);
                }
            }
        }


        private void PaintSlider(Graphics g)
        {
            int x = SliderLeft;
            int right = SliderRight;
            // This matches the VerticalCenter used by PaintHandle, so the handle sits on the line.
            int vy = ClientRectangle.Height / 2 - 1;
            using (SolidBrush background = new SolidBrush(Color.White))
            {
                g.FillRectangle(background, ClientRectangle);
            }

            using (Pen light = new Pen(Color.FromArgb(157, 163, 174), 2))
            {
                g.DrawLine(light, x, vy, right, vy);
            }

            // A 1-pixel white line is drawn just under the grey one.
            g.DrawLine(Pens.White, x, vy + 1, right, vy + 1);
        }

        #endregion

        /// <summary>
        /// Roundest to an interval and return the value.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        private float RoundToInterval(float val, float interval)
        {
            // Rounds val to the nearest multiple of interval, with halves going up, using decimal.
            // Truncating the quotient gives the lower multiple, and the remainder fraction decides
            // whether to add one more interval. An interval of 0 would throw, but PixelsPerStep
            // never supplies one.
            decimal M = (decimal)val;
            decimal N = (decimal)interval;
            // The cast truncates toward zero, and for negative val the fraction r is negative, so
            // the result stays at the multiple nearer zero: -8 with interval 11 gives 0.
            int answer = (int)(M / N);
            decimal result1 = answer;
            result1 *= N;
            decimal additional = M - result1;
            decimal r = (additional / N);
            if (r >= .5M)
            {
                result1 += N;
            }
            return (float)result1;
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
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
        }
        #endregion
    }
}
