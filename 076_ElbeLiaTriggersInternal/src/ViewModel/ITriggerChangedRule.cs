/*
 * Pairs a trigger-changing Apply step with the RuleGroup that classifies it.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerChangedRule
{
    RuleGroup Group { get; }
    void Apply(ITrigger trigger);
}
internal enum RuleGroup
{
    QuizTriggerInjection,

    StateCleanup,

    EditCompleted,

    Events
}
