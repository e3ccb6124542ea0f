/*
 * Builds a view item from one stock media result, its type and the search query.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia;

using ThreeSixty.Model;

internal interface IStockMediaItemFactory
{
	IItem Create(IStockMedia stockMedia, StockMediaType stockMediaType, string searchQuery);
}
