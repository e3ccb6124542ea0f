/*
 * Opens the diagnostics dialog as a modal window over the main form. The constructor sets the
 * ribbon appearance: no keyboard shortcut, the shared about icon and the quick-access key. Text
 * and tooltip come from resources read once into static fields. Execution resolves a view model
 * from the container, starts loading its page without waiting, binds it to a new dialog and shows
 * it. Update keeps the command visible and enabled at all times.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Design.Diagnostics.View;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Autofac;
using Zaldaren.Configuration;
using DevProperties = Zaldaren.ThreeSixty.Design.Properties.Resources;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Diagnostics
{
    /// <summary>
    /// Displays the Diagnostics Dialog. It names itself, so that the ribbon's RibbonDiagnostics is
    /// this one and not the design part's empty one.
    /// </summary>
    [Command("RibbonDiagnostics")]
    public class RibbonDiagnosticsCommand : BaseCommand
    {
        private static readonly string DiagnosticsText = DevProperties.Diagnostics;
        /// <summary>
        /// Packs the tooltip title and its subtext into one string, separated by '|'.
        /// </summary>
        private static readonly string ToolTip = $@"{DiagnosticsText}|{DevProperties.DiagnosticsTooltipSubtext}";

        /// <summary>
        /// Private, so no outside code can create an instance with new.
        /// </summary>
        private RibbonDiagnosticsCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.Icon_About);
            QuickAccessKey = "DI";
        }

        /// <inheritdoc />
        public override string Text => DiagnosticsText;

        /// <inheritdoc />
        public override string ToolTipTitle => ToolTip;

        /// <inheritdoc />
        protected override void OnExecute(params object[] values)
        {
            var diagnosticsDialogViewModel = ContainerFactoryBase.Container.Resolve<IDiagnosticsDialogViewModel>();

            // Starts the page's async load and discards the task, so the dialog opens at once,
            // possibly before loading has finished.
            diagnosticsDialogViewModel.DiagnosticsPage.ShowAsync().Forget();

            var view = new DiagnosticsDialog
            {
                DataContext = diagnosticsDialogViewModel
            };

            // show modal on main window
            view.ShowCenteredDialog(MainForm.Handle);
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            // Set on every update whatever the project or selection state, so the command is never
            // disabled or hidden.
            Visible = Enabled = true;
        }
    }
}
