/*
 * Creates trigger units, either plain or bound to object group and trigger group keys through a
 * modification behavior.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerUnitFactory<T>
    {
        ITriggerUnit<T> Create();

        ITriggerUnit<T> CreateGrouped(IObjectGroupKey objectGroupKey, ITriggerGroupKey triggerGroupKey, ITriggerModificationBehavior modificationBehavior);
    }
}
