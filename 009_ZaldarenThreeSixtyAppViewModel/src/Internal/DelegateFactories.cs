/*
 * Declares delegate signatures for creating view-model elements. Each one takes the runtime inputs
 * an element needs, such as a product, a display name or an action to run, and returns that
 * element's interface.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class DelegateFactories
    {
        /// <summary>
        /// When a caller omits ignoreResponseBody, it is passed as false.
        /// </summary>
        internal delegate IApiDiagnostic ApiDiagnostic(string displayName, Func<Task<string>> diagnosticTaskFunc, bool ignoreResponseBody = false);
        internal delegate IApiDiagnosticGroup ApiDiagnosticGroup(string displayName, Func<Task<ConnectionStatus>> connectionStatusFunc, IApiDiagnostic[] apiDiagnostics);
        internal delegate IAsyncButton AsyncButton(Func<Task> asyncAction, string text);
        internal delegate ISettableVisibilityButton Button(Action executeAction);
        internal delegate IProductItemButton ProductItemButton(IProduct product);
        internal delegate IProductItemMenu ProductItemMenu(IProduct product);
        /// <summary>
        /// Takes the product together with an existing menu, so that menu must be created before
        /// this delegate is called.
        /// </summary>
        internal delegate IProductMenuItems ProductMenuItems(IProduct product, IProductItemMenu productItemMenu);
        internal delegate IProgressBar ProductProgressBar(IProduct product);
        internal delegate IProductStatusLabel ProductStatusLabel(IProduct product);
        internal delegate ISnoozeUpdatesButton SnoozeUpdatesButton(TimeSpan? snoozeDuration);
    }
}
