/*
 * Bundles a trigger with source and target object components built from it at construction; the
 * nested Factory delegate creates one description per trigger.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class TriggerDescription : ITriggerDescription
{
    public ITrigger Trigger { get; }

    public ITriggerObjects SourceObjects { get; }

    public ITriggerObjects TargetObjects { get; }

    public TriggerDescription(ITrigger trigger)
    {
        Trigger = trigger;
        SourceObjects = new Components.SourceObjectsComponent(trigger);
        TargetObjects = new Components.TargetObjectsComponent(trigger);
    }

    public delegate ITriggerDescription Factory(ITrigger trigger);
}
