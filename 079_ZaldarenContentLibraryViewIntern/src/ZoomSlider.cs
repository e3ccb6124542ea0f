/*
 * Zoom slider bound to a zoom level model. The slider works in whole percent, while the model uses
 * a fractional factor, so 1.25 in the model is 125 on the slider. Model Updated and EnabledChanged
 * events flow into the control on the UI thread. Wheel, arrow-key and drag changes flow back to
 * the model through OnZoomChanged. The event handlers are kept in fields so Dispose can
 * unsubscribe them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class ZoomSlider : MetroZoomSlider
    {
        private readonly IZoomLevel zoomLevel;
        private readonly ITabFocusManager tabFocusManager;
        private IContainer components;
        /// <summary>
        /// Stored so Dispose can detach the same delegate instances that were subscribed.
        /// </summary>
        private EventHandler updatedHandler;
        private EventHandler enabledChangedHandler;

        public ZoomSlider(IZoomLevel zoomLevel, ITabFocusManager tabFocusManager)
        {
            this.zoomLevel = zoomLevel;
            this.tabFocusManager = tabFocusManager;

            // Makes the slider focusable and lets it handle its own mouse input.
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.UserMouse, true);

            InitializeComponent();

            // The minimum is rounded up and the maximum rounded down, so the range stays inside
            // the model's limits. For example, 0.105 gives 11 and 4.009 gives 400.
            MinVal = (int)Math.Ceiling(FromZoomLevel(zoomLevel.Minimum));
            MaxVal = (int)Math.Floor(FromZoomLevel(zoomLevel.Maximum));
            Value = (int)Math.Round(FromZoomLevel(zoomLevel.Value));

            EventHandler updated = null;
            // The handler passes itself to Invoke to re-run on the UI thread when the event is
            // raised elsewhere.
            updated = (sender, args) =>
            {
                if ( InvokeRequired )
                {
                    Invoke(updated);
                    return;
                }

                // Clamped so a model value outside the whole-percent range still fits the slider.
                Value = MathEx.Constrain((int)Math.Round(FromZoomLevel(zoomLevel.Value)), MinVal, MaxVal);
            };

            updatedHandler = updated;
            zoomLevel.Updated += updated;

            EventHandler enabledChanged = null;
            enabledChanged = (sender, args) =>
            {
                if ( InvokeRequired )
                {
                    Invoke(enabledChanged);
                    return;
                }

                Enabled = zoomLevel.Enabled;
            };

            // Sets the initial state here, since the event only reports later changes.
            Enabled = zoomLevel.Enabled;
            enabledChangedHandler = enabledChanged;
            zoomLevel.EnabledChanged += enabledChanged;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        /// <summary>
        /// Each wheel event moves one percent in the direction of the delta, whatever its size;
        /// base handling is not called.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            Value += e.Delta > 0 ? 1 : -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if ( Focused && tabFocusManager.DrawFocusRectangle )
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(ClientRectangle,-1,-1));
            }
        }

        /// <summary>
        /// Returning true consumes the arrow keys so they do not move focus. Left and Up zoom out;
        /// Right and Down zoom in.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch ( keyData )
            {
                case Keys.Left:
                case Keys.Up:
                {
                    Value--;
                    return true;
                }
                case Keys.Right:
                case Keys.Down:
                {
                    Value++;
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Every slider change is written back to the model as a fraction. For example, 150 becomes
        /// 1.5.
        /// </summary>
        protected override void OnZoomChanged(ZoomChangedEventArgs e)
        {
            base.OnZoomChanged(e);

            zoomLevel.Value = ToZoomLevel(Value);

            Invalidate();
        }

        private static float FromZoomLevel(float zoomLevelValue)
        {
            return zoomLevelValue * 100;
        }

        private static float ToZoomLevel(int viewValue)
        {
            return viewValue / 100f;
        }

        /// <summary>
        /// Detaches both model handlers before the base dispose, so the model no longer calls into
        /// this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( disposing )
            {
                zoomLevel.Updated -= updatedHandler;
                zoomLevel.EnabledChanged -= enabledChangedHandler;
            }

            if ( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
