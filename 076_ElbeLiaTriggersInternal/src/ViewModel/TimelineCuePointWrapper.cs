/*
 * Adapts a timeline cue point to this layer's ITimelineCuePoint by forwarding Id, Time and
 * ToString to the wrapped object on every access.
 */
namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TimelineCuePointWrapper : ITimelineCuePoint
    {
        private readonly Zaldaren.Timeline.Interfaces.Model.ITimelineCuePoint timelineCuePoint;

        public TimelineCuePointWrapper(Zaldaren.Timeline.Interfaces.Model.ITimelineCuePoint timelineCuePoint) => this.timelineCuePoint = timelineCuePoint;

        public int Id => timelineCuePoint.Id;

        public double Time => timelineCuePoint.Time;

        public override string ToString() => timelineCuePoint.ToString();
    }
}
