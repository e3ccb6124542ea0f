/*
 * Declares delegate signatures that pair arguments known only at runtime, such as a product,
 * display name or action, with the view-model interface they produce.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf.ViewModel;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public sealed class DelegateFactories
    {
        /// <summary>
        /// The optional flag defaults to false when a caller leaves it out.
        /// </summary>
        public delegate IApiDiagnostic ApiDiagnostic(string displayName, Func<Task<string>> diagnosticTaskFunc, bool ignoreResponseBody = false);
        /// <summary>
        /// A group takes a function for its connection status plus the diagnostics it contains, as
        /// built by the ApiDiagnostic delegate.
        /// </summary>
        public delegate IApiDiagnosticGroup ApiDiagnosticGroup(string displayName, Func<Task<ConnectionStatus>> connectionStatusFunc, IApiDiagnostic[] apiDiagnostics);
        public delegate IProductItemMenu ProductItemMenu(IProduct product);
        public delegate IProductMenuItems ProductMenuItems(IProduct product, IProductItemMenu productItemMenu);
        public delegate ISettableVisibilityButton Button(Action executeAction);
        public delegate IAsyncButton AsyncButton(Func<Task> asyncAction, string text);
        public delegate IProductStatusLabel ProductStatusLabel(IProduct product);
        public delegate IProductItemButton ProductItemButton(IProduct product);
        public delegate IProgressBar ProductProgressBar(IProduct product);
        public delegate ISnoozeUpdatesButton SnoozeUpdatesButton(TimeSpan? snoozeDuration);
    }
}
