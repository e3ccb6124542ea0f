/*
 * Adds content library parts to the browser model: trial info, filter items, sorting selection,
 * localizer and view options. T is contravariant and limited to package meta references.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Collections.Generic;
using ThreeSixty.Model;

public interface IContentLibraryBrowserModel<in T> : IBrowserModel
	where T : IContentLibraryPackageMetaReference
{
	ITrialInfo<T> TrialInfo { get; }
	IEnumerable<IFilterItem> FilterItems { get; }
	ISortingSelection SortingSelection { get; }
	ILocalizer Localizer { get; }
    IContentLibraryViewOptions ViewOptions { get; }
}
