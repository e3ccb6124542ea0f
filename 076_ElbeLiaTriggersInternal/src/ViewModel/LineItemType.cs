/*
 * Marks a line item as belonging to either an action or an event.
 */
namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal enum LineItemType
    {
        Action,
        Event
    }
}
