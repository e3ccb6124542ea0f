/*
 * Maps each product state to the text shown on its action button, read from resource strings, and
 * lists every such text plus the web launch label.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.ThreeSixty.Design.ViewModel;
    using Zaldaren.ThreeSixty.Model;

    public static class ProductActionButtonText
    {
        public static string Web => Properties.Resources.Launch;

        /// <summary>
        /// Runs every ProductState value through GetActionButtonDescription, so a state without a
        /// case makes this throw; the result repeats entries, such as Open twice and the empty
        /// string six times.
        /// </summary>
        public static IEnumerable<string> All =>
            EnumHelper.GetValues<ProductState>()
                .Select(state => state.GetActionButtonDescription())
                .Concat(new[]
                {
                    Web,
                })
                .ToArray();

        public static string GetActionButtonDescription(this ProductState state)
        {
            switch (state)
            {
                case ProductState.NotInstalled:
                    return Design.Properties.Resources.Install;

                // An update-available state still shows Open, just like an installed, current
                // product.
                case ProductState.Update:
                case ProductState.InstalledAndUpdated:
                    return Properties.Resources.Open;

                case ProductState.InstallPending:
                case ProductState.Installing:
                case ProductState.UpdatePending:
                case ProductState.Updating:
                case ProductState.UninstallPending:
                case ProductState.Uninstalling:
                    // States that are in progress or pending show no button text.
                    return string.Empty;

                default:
                    // Any state not listed above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
