/*
 * Groups items for a given Grouping and returns a GroupResult.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IGrouper
    {
        GroupResult Group(Grouping grouping);
    }
}
