/*
 * A rule applied to a trigger, tagged with the RuleGroup it belongs to.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerUnitRule
    {
        RuleGroup Group { get; }

        void Apply(ITrigger trigger);
    }
}
