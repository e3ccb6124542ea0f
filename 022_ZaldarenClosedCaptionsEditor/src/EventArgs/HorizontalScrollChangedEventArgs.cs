/*
 * Reports a horizontal scroll as the new scroll value together with a delta value.
 */
namespace Zaldaren.ClosedCaptionsEditor.EventArgs
{
    public class HorizontalScrollChangedEventArgs : System.EventArgs
    {
        public double NewScrollValue { get; }

        public double Delta { get; }

        public HorizontalScrollChangedEventArgs(double newScrollValue, double delta)
        {
            NewScrollValue = newScrollValue;
            Delta = delta;
        }
    }
}
