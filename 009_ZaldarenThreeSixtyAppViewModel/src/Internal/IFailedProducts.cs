/*
 * Exposes a collection of installable products with an Updated event, a per-product result lookup,
 * an async retry and a reboot flag.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IFailedProducts : IEnumerable<IInstallableProduct>
{
    event EventHandler Updated;

    ProductOperationResult LastFailure(IProduct product);

    Task RetryAsync();

    bool RebootRequired { get; }
}
