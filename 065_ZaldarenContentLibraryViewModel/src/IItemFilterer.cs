/*
 * Maps items, each given as its filter value references, to the matching view items.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Collections.Generic;
using ThreeSixty.Model;

public interface IItemFilterer
{
	IEnumerable<IItem> Filter(IEnumerable<IEnumerable<IFilterValueReference>> items);
}
