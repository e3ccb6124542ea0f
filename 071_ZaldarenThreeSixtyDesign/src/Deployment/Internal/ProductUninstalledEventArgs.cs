/*
 * Carries no data; the shared Empty instance only signals that a product was uninstalled, and
 * Products reacts to it by refreshing every product.
 */
namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    using System;

    internal sealed class ProductUninstalledEventArgs : EventArgs
    {
        public static readonly ProductUninstalledEventArgs Empty = new ProductUninstalledEventArgs();
    }
}
