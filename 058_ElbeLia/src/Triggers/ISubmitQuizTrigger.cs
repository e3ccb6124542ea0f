using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers
{
    /// <summary>
    /// The trigger that submits a quiz; the quiz trigger rules find it by this type.
    /// </summary>
    public interface ISubmitQuizTrigger : ITriggerBase
    {
    }
}
