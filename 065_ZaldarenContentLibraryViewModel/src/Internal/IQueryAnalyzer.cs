/*
 * Tells whether a text matches a search query.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal interface IQueryAnalyzer
{
	bool Matches(string query, string toMatch);
}
