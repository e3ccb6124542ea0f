/*
 * Adapts a timeline Marker to IMarker, forwarding its ID, time and string form to the wrapped
 * marker on each call.
 */
using Zaldaren.Timeline.Model;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class MarkerWrapper : IMarker
    {
        private readonly Marker marker;

        public int ID => marker.ID;

        public double Time => marker.Time;

        public MarkerWrapper(Marker marker)
        {
            this.marker = marker;
        }

        public override string ToString()
        {
            return marker.ToString();
        }
    }
}
