using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers
{
    /// <summary>
    /// The trigger that resets a quiz; the quiz trigger rules find it by this type.
    /// </summary>
    public interface IResetQuizTrigger : ITriggerBase
    {
    }
}
