/*
 * Event data holding the old and new rectangles of a location change; both are set only in the
 * constructor.
 */
using System.Drawing;
using System;

namespace Zaldaren.Design
{
    public sealed class LocationEventArgs : EventArgs
    {
        public LocationEventArgs(RectangleF oldLocation, RectangleF newLocation)
        {
            OldLocation = oldLocation;
            NewLocation = newLocation;
        }

        public RectangleF OldLocation
        {
            get;
        }

        public RectangleF NewLocation
        {
            get;
        }
    }
}
