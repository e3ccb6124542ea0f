using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers
{
    /// <summary>
    /// The trigger that starts the review of a quiz; the quiz trigger rules find it by this type.
    /// </summary>
    public interface IReviewQuizTrigger : ITriggerBase
    {
    }
}
