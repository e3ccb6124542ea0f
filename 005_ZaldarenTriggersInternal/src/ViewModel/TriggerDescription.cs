
/*
 * Pairs a trigger with source and target object components, both built from it at construction.
 * The nested Factory delegate matches the constructor's single-trigger signature.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerDescription : ITriggerDescription
    {
        public ITrigger Trigger { get; }

        public ITriggerObjects SourceObjects { get; }

        public ITriggerObjects TargetObjects { get; }

        public TriggerDescription(ITrigger trigger)
        {
            Trigger = trigger;
            SourceObjects = new SourceObjectsComponent(trigger);
            TargetObjects = new TargetObjectsComponent(trigger);
        }

        public delegate ITriggerDescription Factory(ITrigger trigger);
    }
}
