/*
 * Describes a trigger by its source objects and its target objects.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerDescription
{
    ITriggerObjects SourceObjects { get; }
    ITriggerObjects TargetObjects { get; }
}
