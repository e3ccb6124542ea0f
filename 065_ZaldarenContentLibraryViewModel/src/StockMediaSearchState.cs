namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// The lifecycle of a stock media search, including loading further results. The view names
/// NothingToSearch NoQuerySpecified and Searching ExecutingQuery, and shows Query (a search asked
/// for and not yet started) as searching; NoResults is a finished search that found nothing.
/// </summary>
public enum StockMediaSearchState 
{
	NothingToSearch,
	Searching,
	SearchCompleted,
	SearchingMore,
	Error,
	Query,
	NoResults,

	NoQuerySpecified = NothingToSearch,
	ExecutingQuery = Searching
}
