/*
 * Read-only name, value and use count for one list row.
 */
namespace Zaldaren.Design.Triggers.UI;

public interface IVListViewItem
{
    string Name { get; }

    string Value { get; }

    int UseCount { get; }
}
