/*
 * Builds the view item for one filter.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using ThreeSixty.Model;

public interface IFilterItemFactory
{
	IFilterItem Create(IFilter filter);
}
