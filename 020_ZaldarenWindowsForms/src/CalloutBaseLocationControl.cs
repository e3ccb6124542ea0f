/*
 * Adapts a WinForms control into an anchor that a callout can attach to. The UpdateCallout event
 * does not store handlers; it hooks each one directly onto the control's move, resize, enabled,
 * visible and handle-created events, so a callout hears about any change that could move or hide
 * its anchor. Visible reports whether the control can currently anchor anything, and the location
 * is the control's top-left corner in screen coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Model;

namespace Zaldaren.Windows.Forms
{
    public class CalloutBaseLocationControl : ICalloutBaseLocationComponent
    {
        private readonly Control baseLocationControl;

        public CalloutBaseLocationControl(Control control)
        {
            this.baseLocationControl = control;
        }
        public event EventHandler UpdateCallout
        {
            add
            {
                baseLocationControl.Move += value;
                baseLocationControl.Resize += value;
                baseLocationControl.EnabledChanged += value;
                baseLocationControl.VisibleChanged += value;
                baseLocationControl.HandleCreated += value;
            }
            remove
            {
                baseLocationControl.Move -= value;
                baseLocationControl.Resize -= value;
                baseLocationControl.EnabledChanged -= value;
                baseLocationControl.VisibleChanged -= value;
                baseLocationControl.HandleCreated -= value;
            }
        }

        public virtual bool Visible()
        {
            var c = baseLocationControl;
            // All conditions must hold: a control that is shown and enabled but has no window
            // handle yet, or has zero width or height, counts as not visible.
            return c != null 
                && c.Visible
                && c.Enabled
                && c.IsHandleCreated
                && baseLocationControl.Width != 0
                && baseLocationControl.Height != 0;
        }
        /// <summary>
        /// The callout position is not used; the result is always the control's client origin in
        /// screen coordinates, e.g. (400,300) when that origin sits at that screen point.
        /// </summary>
        public virtual Point GetLocationFromCalloutPosition(CalloutPositions calloutPosition) => baseLocationControl.PointToScreen(Point.Empty);
    }

}
