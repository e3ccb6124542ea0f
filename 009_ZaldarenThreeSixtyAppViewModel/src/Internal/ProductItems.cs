using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The main page's product list: desktop rows split into current and legacy ones, and the web
/// products. A change in the desktop rows is passed on as a change of the three desktop
/// properties, so bound views read them again.
/// </summary>
internal sealed class ProductItems : NotifyPropertyChangedSource, IProductItems
{
    private readonly IDesktopProductItems desktopProductItems;

    public ProductItems(IDesktopProductItems desktopProductItems, IEnumerable<IWebProductItem> webProductItems)
    {
        this.desktopProductItems = desktopProductItems;
        WebProductItems = webProductItems.ToList();
        desktopProductItems.CollectionChanged += (_, _) =>
            NotifyPropertiesChanged(nameof(DesktopProductItems), nameof(LegacyDesktopProductItems), nameof(HasLegacyItems));
    }

    public IEnumerable<IDesktopProductItem> DesktopProductItems => desktopProductItems.Where(item => !item.IsLegacyProduct).ToList();

    public IEnumerable<IDesktopProductItem> LegacyDesktopProductItems => desktopProductItems.Where(item => item.IsLegacyProduct).ToList();

    public bool HasLegacyItems => desktopProductItems.Any(item => item.IsLegacyProduct);

    public IEnumerable<IProductItem> WebProductItems { get; }
}
