/*
 * A saved stock media search: query text, page number and selected ids.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia;

using System.Collections.Generic;

internal interface IStockMediaSavedQueryInfo
{
	string SearchQuery { get; }
	int Page { get; }
	IList<string> SelectedIds { get; }
}
