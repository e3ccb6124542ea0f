/*
 * Builds the view item for one value of a filter.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using ThreeSixty.Model;

internal interface IFilterValueItemFactory
{
	IFilterValueItem Create(IFilter filter, IFilterValue filterValue);
}
