/*
 * A filter as shown in the view: its display name and its selectable values.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Collections.Generic;

public interface IFilterItem
{
    string DisplayName { get; }
    IEnumerable<IFilterValueItem> Items { get; }
}
