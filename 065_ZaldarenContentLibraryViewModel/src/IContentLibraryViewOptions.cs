/*
 * View options for content libraries: the state indicator mode, and whether the context menu,
 * filters, search and sorting are shown.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public interface IContentLibraryViewOptions : ISortingViewOptions
{
	StateIndicators StateIndicators { get; }
	bool ShowContextMenu { get; }
	bool ShowFilters { get; }
	bool ShowSearch { get; }
	bool ShowSorting { get; }
}
