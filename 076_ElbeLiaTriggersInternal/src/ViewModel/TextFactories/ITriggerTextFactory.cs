/*
 * Builds the ITriggerText that represents a given trigger.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories
{
    internal interface ITriggerTextFactory
    {
        ITriggerText Create(ITrigger trigger);
    }
}
