/*
 * Internal contract with one Upgrade method that takes a slide.
 */
namespace Zaldaren.Design.Triggers.Upgrade;

internal interface IStorylineOneTriggerCollectionUpgrader
{
    void Upgrade(ISlide slide);
}
