using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The app's products whose state is an available update, read from the product list each time
/// they are enumerated.
/// </summary>
internal sealed class OutOfDateProducts : IOutOfDateProducts
{
    private readonly IProducts products;

    public OutOfDateProducts(IProducts products) => this.products = products;

    public IEnumerator<IInstallableProduct> GetEnumerator() =>
        products.Where(product => product.State == ProductState.UpdateAvailable).ToList().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
