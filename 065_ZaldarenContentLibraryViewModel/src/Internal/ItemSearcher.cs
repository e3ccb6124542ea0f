/*
 * Narrows searchable items to those with at least one search string that the query analyzer
 * matches against the text box contents.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class ItemSearcher : IItemSearcher
{
    private readonly ITextBox textBox;
    private readonly IQueryAnalyzer queryAnalyzer;

    public ItemSearcher(ITextBox textBox, IQueryAnalyzer queryAnalyzer)
    {
        this.textBox = textBox;
        this.queryAnalyzer = queryAnalyzer;
    }

    public IEnumerable<ISearchable> Search(IEnumerable<ISearchable> items)
    {
        // Blank or whitespace text returns the input unchanged. The blank check runs now, but the
        // text is read again for each item during lazy enumeration.
        return !string.IsNullOrWhiteSpace(textBox.Text) ? items.Where(item => item.SearchStrings.Any(searchString => queryAnalyzer.Matches(textBox.Text, searchString))) : items;
    }
}
