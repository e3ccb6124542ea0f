/*
 * Builds one search string for a table when it is constructed: each non-merged cell's edit text is
 * reduced to plain text, empty results are dropped, and the rest are joined by single spaces.
 */
using System.Linq;
using Zaldaren.Design;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Translation;

namespace ElbeLia.Shapes.Controls.Tables;

internal sealed class TableSearchStringProvider
{
    public string SearchString { get; }

    /// <summary>
    /// The language is ignored; every language gets the string built once in the constructor.
    /// </summary>
    public string SearchStringForLanguage(ILanguage language) => SearchString;

    private const string Separator = " ";

    public TableSearchStringProvider(ITableObjectsProvider tableObjectsProvider) =>
        SearchString =
            string.Join(Separator,
                        tableObjectsProvider.Table.AllCells.WhereNotMerged()
                                            .Select(cell =>
                                                        TextEditor.GetPlainText(tableObjectsProvider.TableCellShapeManager.ShapeAt(cell, true).EditText))
                                            .Where(plainText => !string.IsNullOrEmpty(plainText)));
}
