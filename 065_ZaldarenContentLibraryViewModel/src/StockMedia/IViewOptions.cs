/*
 * Extends the shared view options with the set of stock media types that are allowed.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia;

public interface IViewOptions : Zaldaren.ContentLibrary.ViewModel.IViewOptions
{
    IEnumerable<StockMediaType> AllowedStockMediaTypes { get; }
}
