/*
 * Defines a button, always visible and using the View resource text, that opens the diagnostics
 * page on the internal tools tab at its API overrides sub-tab.
 */
using System.Threading.Tasks;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ViewApiUriOverridesButton : AsyncButtonBase, IViewApiUriOverridesButton
    {
        private readonly IDiagnosticsPage diagnosticsPage;

        public ViewApiUriOverridesButton(IDispatcher dispatcher, IDiagnosticsPage diagnosticsPage) : base(dispatcher)
        {
            this.diagnosticsPage = diagnosticsPage;
            Visibility = System.Windows.Visibility.Visible;
            Text = Properties.Resources.View;
        }

        /// <summary>
        /// The ShowAsync task is returned directly without awaiting it here, and the parameter is
        /// ignored.
        /// </summary>
        protected override Task ExecuteAsync(object parameter)
        {
            return diagnosticsPage.ShowAsync(DiagnosticsTab.InternalTools, DiagnosticsSubTab.InternalToolsApiOverrides);
        }
    }
}
