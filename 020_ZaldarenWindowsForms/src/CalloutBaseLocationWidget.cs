/*
 * Adapts a ribbon widget, which has no window of its own, into an anchor for a callout by going
 * through the control that hosts it. UpdateCallout hooks each handler onto the widget's enabled,
 * visible and bounds events and also onto the host control's move, resize, enabled, visible and
 * handle-created events. Visible and GetLocationFromCalloutPosition both rely on that host for
 * visibility and screen coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Windows.Forms
{
    public class CalloutBaseLocationWidget : ICalloutBaseLocationComponent
    {
        private readonly WidgetBase baseLocationWidget;

        public CalloutBaseLocationWidget(WidgetBase widget)
        {
            this.baseLocationWidget = widget;
        }
        
        public event EventHandler UpdateCallout
        {
            add
            {
                baseLocationWidget.EnabledChanged += value;
                baseLocationWidget.VisibleChanged += value;
                baseLocationWidget.BoundsChanged += value;

                // also subscribe to the ribbon updates
                if(baseLocationWidget.HostControl != null)
                {
                    baseLocationWidget.HostControl.Move += value;
                    baseLocationWidget.HostControl.Resize += value;
                    baseLocationWidget.HostControl.EnabledChanged += value;
                    baseLocationWidget.HostControl.VisibleChanged += value;
                    baseLocationWidget.HostControl.HandleCreated += value;
                }
            }
            remove
            {
                baseLocationWidget.EnabledChanged -= value;
                baseLocationWidget.VisibleChanged -= value;
                baseLocationWidget.BoundsChanged -= value;

                // The host is looked up again here, so removal detaches from whichever host the
                // widget has at that moment.
                if (baseLocationWidget.HostControl != null)
                {
                    baseLocationWidget.HostControl.Move -= value;
                    baseLocationWidget.HostControl.Resize -= value;
                    baseLocationWidget.HostControl.EnabledChanged -= value;
                    baseLocationWidget.HostControl.VisibleChanged -= value;
                    baseLocationWidget.HostControl.HandleCreated -= value;
                }
            }
        }

        public bool Visible()
        {
            var w = baseLocationWidget;
            if (w != null &&  w.Visible && w.Enabled)
            {
                var r = w.HostControl;
                // The host must have a window handle as well, because the location is computed
                // through its PointToScreen.
                if (r != null && r.Visible && r.Enabled && r.IsHandleCreated)
                {
                    if(baseLocationWidget.Bounds.Width != 0 && baseLocationWidget.Bounds.Height != 0)
                        return true;
                }
            }
            
            return false;
        }
        public Point GetLocationFromCalloutPosition(CalloutPositions calloutPosition)
        {
            // Assumes HostControl is set, which Visible checks. Example: host origin at screen
            // (100,50) and bounds (40,10,20,24) give X = 100+40-10 = 130 and Y = 50+10+24 = 84, a
            // point on the widget's bottom edge shifted left by half its width. The callout
            // position is not used.
            var p = baseLocationWidget.HostControl.PointToScreen(Point.Empty);
            p.X += (baseLocationWidget.Bounds.X - (baseLocationWidget.Bounds.Width / 2) );
            p.Y += (baseLocationWidget.Bounds.Y + baseLocationWidget.Bounds.Height);
            return p;
        }
    }
}
