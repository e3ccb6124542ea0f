namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// A time item of a slide that stays on the slide's own row (zoom and pan regions ...): it
    /// can't be moved to another row or take children.
    /// </summary>
    public interface IFixedTime : ITime
    {
        ITimeManager Slide { get; }
    }
}
