/*
 * Builds an object from a tag and text, with a covariant result and a contravariant tag. Also
 * defines an enum listing the parts a trigger is made of.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITaggedStringObjectFactory<out TInterface, in TEnum>
    {
        TInterface Create(TEnum tag, string text);
    }

    internal enum TriggerComponent
    {
        SourceObject,
        SourceObjectState,
        Event,
        Condition,
        Action,
        TargetObject,
        TargetObjectState
    }
}
