/*
 * Sorting options: the offered sortings, the default one and a fallback.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Collections.Generic;

public interface ISortingViewOptions : IViewOptions
{
    IEnumerable<Sorting> AvailableSortings { get; }
    Sorting DefaultSorting { get; }
    Sorting FallbackSorting { get; }
}
