/*
 * Initializes a trigger, and separately its else action. SetLastState applies a last state to a
 * trigger.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerInitializer
{
    void Initialize(ITrigger trigger);
    void InitializeElseAction(ITrigger trigger);
    void SetLastState(ITrigger trigger);
}
