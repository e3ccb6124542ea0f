namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// The lifecycle of a stock media search, including loading further results.
/// </summary>
public enum StockMediaSearchState 
{
	NothingToSearch,
	Searching,
	SearchCompleted,
	SearchingMore,
	Error
}
