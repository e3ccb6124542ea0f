/*
 * Builds the text for a trigger under a given grouping.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerTextFactory
    {
        ITriggerText Create(ITrigger trigger, Grouping grouping);
    }
}
