/*
 * Splits product rows into desktop, legacy desktop and web sequences, with a separate
 * HasLegacyItems flag.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IProductItems
{
    IEnumerable<IDesktopProductItem> DesktopProductItems { get; }

    IEnumerable<IDesktopProductItem> LegacyDesktopProductItems { get; }

    bool HasLegacyItems { get; }

    IEnumerable<IProductItem> WebProductItems { get; }
}
