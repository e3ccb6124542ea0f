using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers
{
    /// <summary>
    /// The trigger that prints the quiz results; a results slide finds its print triggers by this
    /// type.
    /// </summary>
    public interface IPrintQuizResultsTrigger : ITriggerBase
    {
    }
}
