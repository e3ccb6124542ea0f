/*
 * Holds the applied filter values, keyed by filter with a list of values for each, and lets
 * callers add, remove or clear them.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Collections.Generic;
using ThreeSixty.Model;

public interface IFilters : IUpdateable
{
	IReadOnlyDictionary<IFilter, IList<IFilterValue>> Applied { get; }
	void Apply(IFilter filter, IFilterValue filterValue);
	void Remove(IFilter filter, IFilterValue filterValue);
	void Clear();
}
