using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers
{
    /// <summary>
    /// The trigger that goes to the first slide of a quiz; the quiz trigger rules find it by this type.
    /// </summary>
    public interface IGotoFirstSlideInQuizTrigger : ITriggerBase
    {
    }
}
