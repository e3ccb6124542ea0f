using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// indicates when EventLog shows that a product is uninstalled
    /// </summary>
    internal sealed class ProductUninstalledEventArgs : EventArgs
    {
        /// <summary>
        /// Shared instance, since the event carries no data and every uninstall notification looks
        /// the same.
        /// </summary>
        public static readonly ProductUninstalledEventArgs Empty = new ProductUninstalledEventArgs();
    }
}
