/*
 * Matches when the trimmed query is null or blank, or when it appears anywhere in toMatch,
 * ignoring case under the current culture. A null toMatch matches only a blank query. For example,
 * " cat " matches "Catalog".
 */
using System;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class QueryAnalyzer : IQueryAnalyzer
    {
        public bool Matches(string query, string toMatch)
        {
            query = query?.Trim();
            return string.IsNullOrWhiteSpace(query) || (toMatch != null && toMatch.IndexOf(query, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }
    }
}
