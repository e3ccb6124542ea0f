/*
 * Removes previously installed bundles before the main flow continues. When detection completes,
 * it subscribes to the planning, apply and progress events and then asks the model to plan the
 * given action. During planning, any related bundle whose code is in the main view model's
 * downgrade list is requested absent. A failed plan, or the end of apply, goes through
 * OperationFinished, which unsubscribes and hands the status back to the main view model. Progress
 * is shown on this view model and, under embedded display, is also passed to the engine.
 */
using ElbeLia.Bootstrapper.Application.Models;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Globalization;
using System.Linq;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal sealed class DowngradeViewModel : BindableBase, IViewModelBase
    {
        #region Private fields

        private readonly IDefaultBootstrapperApplication bootstrapperApplication;
        private readonly IEngine engine;
        private readonly IMainViewModel mainViewModel;
        private readonly IModel model;
        private readonly IProgressReporter progressReporter;
        /// <summary>
        /// Backing value for Progress, written only from the progress reporter's percentage.
        /// </summary>
        private int progress;

        #endregion Private fields

        #region Public properties

        public string Description
        {
            get
            {
                // Formatted again on every read. Nothing in this class raises a change
                // notification for it, so a binding keeps whatever text it read first.
                return string.Format(CultureInfo.CurrentCulture, Properties.Resources.UninstallingPreviousVersion, model.ApplicationName);
            }
        }

        public int Progress
        {
            get { return progress; }
            set
            {
                progress = value;
                OnPropertyChanged(() => Progress);
            }
        }

        #endregion Public properties

        #region Constructors

        public DowngradeViewModel(IDefaultBootstrapperApplication bootstrapperApplication, IEngine engine, IMainViewModel mainViewModel, IModel model, IProgressReporter progressReporter)
        {
            this.bootstrapperApplication = bootstrapperApplication;
            this.engine = engine;
            this.mainViewModel = mainViewModel;
            this.model = model;
            this.progressReporter = progressReporter;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Handlers are attached before PlanAction so that the PlanRelatedBundle and PlanComplete
        /// events raised by that planning reach this view model.
        /// </summary>
        public void OnDetectComplete(DetectCompleteEventArgs e, LaunchAction actionToTake)
        {
            RegisterEventHandlers();
            model.PlanAction(actionToTake);
        }

        /// <summary>
        /// Each call adds another subscription. Calling it twice without unregistering in between
        /// makes every handler run twice per event.
        /// </summary>
        public void RegisterEventHandlers()
        {
            bootstrapperApplication.PlanRelatedBundle += BootstrapperApplication_PlanRelatedBundle;
            bootstrapperApplication.PlanComplete += BootstrapperApplication_PlanComplete;
            bootstrapperApplication.ApplyComplete += BootstrapperApplication_ApplyComplete;
            progressReporter.ProgressUpdated += ProgressReporter_ProgressUpdated;
        }

        public void UnregisterEventHandlers()
        {
            bootstrapperApplication.PlanRelatedBundle -= BootstrapperApplication_PlanRelatedBundle;
            bootstrapperApplication.PlanComplete -= BootstrapperApplication_PlanComplete;
            bootstrapperApplication.ApplyComplete -= BootstrapperApplication_ApplyComplete;
            progressReporter.ProgressUpdated -= ProgressReporter_ProgressUpdated;
        }

        #endregion Public methods

        #region Private methods

        private void BootstrapperApplication_PlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
        {
            // Only bundles listed by the main view model are forced to Absent. Every other related
            // bundle keeps the state the planner gave it.
            if (mainViewModel.DowngradeBundleCodes.Contains(e.BundleCode))
            {
                e.State = RequestState.Absent;
            }
        }

        private void BootstrapperApplication_PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // A negative status, as with a failing HRESULT, skips apply and reports straight back.
            // Zero or positive continues into ApplyAction, whose completion arrives in the
            // ApplyComplete handler.
            if (e.Status < 0)
            {
                OperationFinished(e.Status);
            }
            else
            {
                model.ApplyAction();
            }
        }

        private void BootstrapperApplication_ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            OperationFinished(e.Status);
        }

        /// <summary>
        /// Unsubscribing comes before handing back control, so engine events raised after the
        /// downgrade no longer reach this view model.
        /// </summary>
        private void OperationFinished(int status)
        {
            UnregisterEventHandlers();
            mainViewModel.ResumeFromDowngrade(status);
        }

        private void ProgressReporter_ProgressUpdated(object sender, ProgressPercentEventArgs e)
        {
            Progress = e.ProgressPercent;

            // Outside embedded display the value only updates the local Progress binding.
            if (model.Display != Display.Embedded)
            {
                return;
            }

            // Integer division truncates: a 75 percent update sends 37 for both the current and
            // the overall value.
            int halfProgress = Progress / 2;
            engine.SendEmbeddedProgress(halfProgress, halfProgress);
        }

        #endregion Private methods
    }
}
