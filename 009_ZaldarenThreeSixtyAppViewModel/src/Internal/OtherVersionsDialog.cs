using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The main page's dialog listing a product's releases, newest first, each with a button that
/// installs that version. The product is the one of the product list that the releases belong to
/// (same family and channel). The dialog hides itself before an install starts.
/// </summary>
internal sealed class OtherVersionsDialog : NotifyPropertyChangedSource, IOtherVersionsDialog
{
    private readonly IProducts products;
    private readonly IVersionedProductItemFactory versionedProductItemFactory;
    private readonly IProductItemLogoFactory productItemLogoFactory;
    private Visibility visibility = Visibility.Collapsed;
    private IProductItemLogo productItemLogo;
    private string productName;
    private string? superscriptText;
    private IEnumerable<IVersionedProductItem> productItems = Enumerable.Empty<IVersionedProductItem>();

    public OtherVersionsDialog(IProducts products, IVersionedProductItemFactory versionedProductItemFactory, IProductItemLogoFactory productItemLogoFactory)
    {
        this.products = products;
        this.versionedProductItemFactory = versionedProductItemFactory;
        this.productItemLogoFactory = productItemLogoFactory;
        HideCommand = new Command(Hide);
    }

    public Visibility Visibility { get => visibility; private set => SetField(ref visibility, value); }
    public IProductItemLogo ProductItemLogo { get => productItemLogo; private set => SetField(ref productItemLogo, value); }
    public string ProductName { get => productName; private set => SetField(ref productName, value); }
    public string? SuperscriptText { get => superscriptText; private set => SetField(ref superscriptText, value); }
    public IEnumerable<IVersionedProductItem> ProductItems { get => productItems; private set => SetField(ref productItems, value); }
    public ICommand HideCommand { get; }

    public void Show(IEnumerable<IProductRelease> productReleases)
    {
        var releases = productReleases.OrderByDescending(release => release.Version).ToList();
        var first = releases.FirstOrDefault();
        var product = first == null ? null : products.FirstOrDefault(item => item.Family == first.Family && item.Channel == first.Channel);
        if (product == null)
        {
            return;
        }

        ProductName = product.Name.Replace(" x64", string.Empty);
        SuperscriptText = product.Name.Contains(" x64") ? "x64" : string.Empty;
        ProductItemLogo = productItemLogoFactory.Create(product);
        ProductItems = releases
            .Select(release => versionedProductItemFactory.Create(product, release, ProductItemLogo, () =>
            {
                Hide();
                return Task.FromResult(true);
            }))
            .ToList();
        Visibility = Visibility.Visible;
    }

    private void Hide() => Visibility = Visibility.Collapsed;
}
